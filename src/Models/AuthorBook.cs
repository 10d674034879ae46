/*
 * A join entity that links one author to one book through foreign-key ids and matching navigation
 * properties. Its text form is the Author's text, and it becomes an empty string when Author is
 * not loaded.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace GenericMVC.Models
{
    [DisplayTableName(Name = "Book's authors")]
    public class AuthorBook : Base
    {
        [ForeignKey("Author")]
        [Display(Name = "Author")]
        public Int32 AuthorID { get; set; }
        public Author Author { get; set; }

        [ForeignKey("Book")]
        [Display(Name = "Book")]
        public Int32 BookID { get; set; }
        public Book Book { get; set; }

        public override string ToString()
        {
            return $"{Author}";
        }
    }
}
