/*
 * A join entity that links one book to one genre through foreign-key ids and navigation
 * properties. ToString returns the genre's text, so Genre must be loaded or the call throws
 * NullReferenceException.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GenericMVC.Models
{
    [DisplayTableName(Name = "Books in genre")]
    public class BookInGenre : Base
    {
        [ForeignKey("Book")]
        [Display(Name ="Book")]
        public Int32 BookID { get; set; }
        public Book Book { get; set; }

        [ForeignKey("Genre")]
        [Display(Name = "Genre")]
        public Int32 GenreID { get; set; }
        public Genre Genre { get; set; }

        public override String ToString()
        {
            return Genre.ToString();
        }
    }
}
