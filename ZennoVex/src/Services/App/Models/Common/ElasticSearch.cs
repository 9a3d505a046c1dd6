/*
 * Internal class with no members.
 */
namespace ZennoVex.Services.App.Models.Common
{
    internal class ElasticSearch
    {
       
    }
}
