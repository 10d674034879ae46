/*
 * Runs the web app in memory against a new SQLite file and drives it over HTTP. The xUnit class
 * fixture shares one LibraryFactory across these tests, so rows persist between them. For that
 * reason the tests use distinct names and compare counts rather than expecting empty tables. Post
 * sends form fields and returns the page that follows, while Db checks the results through a fresh
 * scoped LibraryContext.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using GenericMVC.Models;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using OfficeOpenXml;
using Xunit;

namespace GenericMVC.Tests
{
    public class LibraryFactory : WebApplicationFactory<Program>
    {
        protected override void ConfigureWebHost(IWebHostBuilder builder)
        {
            // A GUID file name in the temp folder gives each factory its own empty database, and
            // it overrides the connection string Program reads.
            builder.UseSetting("ConnectionStrings:Library", "Data Source=" + Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db"));
        }
    }

    public class LibraryTests : IClassFixture<LibraryFactory>
    {
        private readonly LibraryFactory _factory;
        private readonly HttpClient _client;

        public LibraryTests(LibraryFactory factory)
        {
            _factory = factory;
            _client = factory.CreateClient();
        }

        // Posts a form such as "Name=Fantasy&ID=1" and answers the page shown after it.
        private async Task<String> Post(String url, String form)
        {
            // Splits on '&' and '='. For example, "Name=Science fiction" becomes one field whose
            // space FormUrlEncodedContent then encodes. Values containing those characters are not
            // supported, and a repeated key makes ToDictionary throw.
            var fields = form.Split('&').Select(i => i.Split('=')).ToDictionary(i => i[0], i => i[1]);
            // The factory's client follows redirects, so a successful save returns the Index page
            // and an invalid one returns the form.
            var response = await _client.PostAsync(url, new FormUrlEncodedContent(fields));
            return await response.Content.ReadAsStringAsync();
        }

        /// <summary>
        /// A new scope gives a fresh context each call, so reads see saved rows rather than
        /// entities cached by an earlier context.
        /// </summary>
        private TResult Db<TResult>(Func<LibraryContext, TResult> read)
        {
            using (var scope = _factory.Services.CreateScope())
            {
                return read(scope.ServiceProvider.GetRequiredService<LibraryContext>());
            }
        }

        [Fact]
        public async Task HomeListsTablesByDisplayName()
        {
            String page = await _client.GetStringAsync("/");

            Assert.Contains("<a href=\"/BookInGenre\">Books in genre</a>", page);
            // Razor HTML-encodes the apostrophe as &#x27;.
            Assert.Contains("<a href=\"/AuthorBooks\">Book&#x27;s authors</a>", page);
        }

        [Fact]
        public async Task DbContextCodeHasClassAndDbSets()
        {
            String code = await _client.GetStringAsync("/Home/GetDbContextCode/ShopContext");

            Assert.Contains("public class ShopContext : DbContext", code);
            Assert.Contains("public DbSet<Book> Book { get; set; }", code);
        }

        [Fact]
        public async Task DataTypesListsEnumNames()
        {
            String types = await _client.GetStringAsync("/Genre/GetDataTypes");

            // Checks for "EmailAddress" as a whole line of the CRLF-separated response, not as a
            // substring.
            Assert.Contains("EmailAddress", types.Split("\r\n"));
        }

        [Fact]
        public async Task ListShowsForeignKeyTextAndGenreBooks()
        {
            await Post("/Author/Create", "Name=Ursula");
            await Post("/Book/Create", "Title=Lathe");
            await Post("/Genre/Create", "Name=Science fiction");
            // IDs are assigned by the database, so they are read back before being posted as
            // foreign keys.
            Int32 author = Db(db => db.Author.Single(i => i.Name == "Ursula").ID);
            Int32 book = Db(db => db.Book.Single(i => i.Title == "Lathe").ID);
            Int32 genre = Db(db => db.Genre.Single(i => i.Name == "Science fiction").ID);

            String links = await Post("/AuthorBooks/Create", $"AuthorID={author}&BookID={book}");
            String genres = await Post("/BookInGenre/Create", $"BookID={book}&GenreID={genre}");

            // The list shows the author's name, not the AuthorID, because the table uses the
            // navigation's ToString.
            Assert.Contains("<td>Ursula</td>", links);
            Assert.Contains("<td>Lathe</td>", genres);
            Assert.Contains("<td>Lathe</td>", await _client.GetStringAsync("/Genre"));
        }

        [Fact]
        public async Task CreateSavesValidRowAndShowsInvalidOneBack()
        {
            Assert.Contains("<td>Dune</td>", await Post("/Book/Create", "Title=Dune"));
            // The count is taken after the valid insert, so the invalid post must leave it
            // unchanged.
            Int32 count = Db(db => db.Book.Count());

            String form = await Post("/Book/Create", "Title=");

            // This is the default message of the Required attribute on Title.
            Assert.Contains("The Title field is required.", form);
            Assert.Equal(count, Db(db => db.Book.Count()));
        }

        [Fact]
        public async Task EditChangesRow()
        {
            await Post("/Genre/Create", "Name=Horor");
            Int32 id = Db(db => db.Genre.Single(i => i.Name == "Horor").ID);

            // The id in the URL binds to the model's ID, so the Modified save updates that row.
            await Post("/Genre/Edit/" + id, "Name=Horror");

            Assert.Equal("Horror", Db(db => db.Genre.Find(id).Name));
        }

        [Fact]
        public async Task DeleteRemovesRowAfterConfirmation()
        {
            await Post("/Author/Create", "Name=Nobody");
            Int32 id = Db(db => db.Author.Single(i => i.Name == "Nobody").ID);
            Assert.Contains("Name: Nobody", await _client.GetStringAsync("/Author/Delete/" + id));

            // Posting to the same URL reaches DeleteConfirmed through its ActionName.
            await Post("/Author/Delete/" + id, "ID=" + id);

            Assert.Null(Db(db => db.Author.Find(id)));
        }

        [Fact]
        public async Task ExportReturnsWorkbookOfTheList()
        {
            await Post("/Genre/Create", "Name=Poetry");

            Byte[] file = await _client.GetByteArrayAsync("/Genre/Export");

            // The workbook is read with EPPlus, and row 1 holds the headers.
            using (var package = new ExcelPackage(new MemoryStream(file)))
            {
                var sheet = package.Workbook.Worksheets["Genre"];
                Assert.Equal("Name", sheet.Cells[1, 1].Text);
                // Export removed the ID column, so Name is column 1 and the next column is Books.
                Assert.Equal("Books", sheet.Cells[1, 2].Text);
                // Data starts at row 2. For example, if the last row is 4, Range(2, 3) checks rows
                // 2, 3 and 4.
                Assert.Contains("Poetry", Enumerable.Range(2, sheet.Dimension.End.Row - 1).Select(i => sheet.Cells[i, 1].Text));
            }
        }
    }
}
