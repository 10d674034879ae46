/*
 * Author row with a required name of at most 150 characters, shown through ToString.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GenericMVC.Models
{
    [DisplayTableName(Name = "Author")]
    public class Author : Base
    {
        [MaxLength(150)]
        [Required]
        public String Name { get; set; }

        /// <summary>
        /// Foreign key cells and drop-downs show this text instead of the ID.
        /// </summary>
        public override String ToString()
        {
            return Name;
        }
    }
}
