/*
 * Attribute holding an optional name; without an argument, Name stays null.
 */
using System;

namespace ZennoVex.Services.Navigation.Attributes
{
    public class IdAttribute : Attribute
    {
        public string Name { get; set; }
        
        internal IdAttribute(string name = null)
        {
            Name = name;
        }
    }
}
