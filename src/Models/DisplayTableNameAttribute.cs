/*
 * Class-level attribute holding the name the generic controller uses as page title.
 */
using System;

namespace GenericMVC.Models
{
    [AttributeUsage(AttributeTargets.Class)]
    public class DisplayTableNameAttribute : Attribute
    {
        public String Name { get; set; }
    }
}
