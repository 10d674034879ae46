/*
 * A genre entity with a required name of at most 150 characters and its book links. Books joins
 * the linked titles with ", ", which requires every link's Book to be loaded. Its text form is
 * Name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace GenericMVC.Models
{
    [DisplayTableName(Name="Genre")]
    public class Genre : Base
    {
        [MaxLength(150)]
        [Required]
        public String Name { get; set; }

        public ICollection<BookInGenre> BookInGenre { get; set; } = new List<BookInGenre>();

        [Display(Name = "Books")]
        public String Books
        {
            get { return String.Join(", ", BookInGenre.Select(i => i.Book.Title)); }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
