/*
 * Supplies the Int32 ID key that the generic controller reads and filters on.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GenericMVC.Models
{
    public class Base
    {
        [Key]
        public Int32 ID { get; set; }
    }
}
