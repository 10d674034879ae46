using System;
using System.Collections.Generic;
using Microsoft;


namespace GenericMVC.Models
{
    public enum DeleteBehaviorAttr
    {
        Delete,
        Hide
    }
    // No need for this interface, since DbContext can already give me DbSet through reflection
    // I keep the interface for efficency. To call a method using reflection is SLOW
    // keep as interface and call methods directly
    public interface ICustomDbContext
    {
        IEnumerable<object> GetTable(Type type, bool cast);
        /// <summary>
        /// Overload without the cast flag returns key/text pairs in a List instead of a lazy
        /// IEnumerable.
        /// </summary>
        List<KeyValuePair<object, string>> GetTable(Type type);

    }
}
