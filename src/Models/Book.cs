/*
 * Book row with a required title of at most 150 characters, shown through ToString.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GenericMVC.Models
{
    [DisplayTableName(Name = "Book")]
    public class Book : Base
    {
        [MaxLength(150)]
        [Required]
        public String Title { get; set; }

        /// <summary>
        /// Foreign key cells such as BookPrice's BookID display this title.
        /// </summary>
        public override String ToString()
        {
            return Title;
        }
    }
}
