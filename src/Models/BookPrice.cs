/*
 * Price of a book, where the ForeignKey attribute pairs BookID with its Book navigation.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace GenericMVC.Models
{
    public class BookPrice : Base
    {
        [ForeignKey("Book")]
        public Int32 BookID { get; set; }
        public Book Book { get; set; }

        public Decimal Price { get; set; }
    }
}
