/*
 * Generic contract that turns a source of type S into a destination of type D.
 */
using System;

namespace ZennoVex.Services.Api.Networking
{
    public interface IRequestConverter<S, D>
    { 
        D Convert(S source); 
    }
}
