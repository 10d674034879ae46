/*
 * Provides shared controller behaviour for a DbContext type. Before every action it fills ViewBag
 * with the controller types found by reflection, the request's scheme and host, and the current
 * controller and action route values. It also has a helper that writes a DataTable into an Excel
 * workbook and returns the bytes. Two actions return plain-text files: one is DbContext source
 * code built from a template, and the other lists the DataAnnotations DataType values.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using GenericMVC.Models;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.CSharp;
using Microsoft.Extensions.Configuration;
using OfficeOpenXml;
using OfficeOpenXml.Style;

namespace GenericMVC.Controllers
{
    public class BaseController<T> : Controller where T : Microsoft.EntityFrameworkCore.DbContext, ICustomDbContext
    {
        protected T _context;
        protected IConfiguration _config;

        public BaseController(T context, IConfiguration config)
        {
            _context = context;
            _config = config;
        }

        public override void OnActionExecuting(ActionExecutingContext context)
        {
            base.OnActionExecuting(context);

            var executingAssembly = typeof(BaseController<T>).Assembly;

            var classes = executingAssembly.GetTypes();


            // Matching is a substring test on the direct base type's name. A generic base's
            // reflected name looks like "GenericController`2", which still matches, so
            // AuthorController is picked up but a class two levels down is not.
            List<Type> controllers = classes.Where(i => i.BaseType != null && i.BaseType.Name.Contains("GenericController")).ToList();
            ViewBag.LControllers = controllers;

            ViewBag.Host = (this.Request.IsHttps ? "https://" : "http://") + Request.Host;

            ViewBag.Controller = RouteData.Values["controller"];
            ViewBag.Action = RouteData.Values["action"];

            LoadConfiguration();

        }

        private void LoadConfiguration()
        {
     
        }

        /// <summary>
        /// Converts a <see cref="DataTable"/> to binary of an Excel file.
        /// </summary>
        /// <param name="dt">The data you want in your Excel file</param>
        /// <returns>Returns a binary representing the file</returns>
        protected byte[] DataTableToExcel(DataTable dt)
        {
            // EPPlus writes the workbook into this stream on Save. ToArray is called after the
            // package is disposed, which works because MemoryStream.ToArray still returns the
            // contents after the stream is closed.
            var stream = new MemoryStream();
            var package = new ExcelPackage(stream);
            var worksheet = package.Workbook.Worksheets.Add(dt.TableName);

            foreach (DataColumn dataColumn in dt.Columns)
            {
                // EPPlus cells are 1-based, so DataTable column 0 maps to sheet column 1, and row
                // 1 holds the headers.
                var firstRow = worksheet.Cells[1, dt.Columns.IndexOf(dataColumn) + 1];
                firstRow.Value = dataColumn.ColumnName;
                firstRow.AutoFitColumns();
                firstRow.Style.Border.BorderAround(ExcelBorderStyle.Double);
            }

            foreach (DataRow dataRow in dt.Rows)
            {
                foreach (DataColumn dataColumn in dt.Columns)
                {
                    // DataRow index i goes to sheet row i + 2, so the first data row sits directly
                    // under the header in row 2.
                    worksheet.Cells[dt.Rows.IndexOf(dataRow) + 2, dt.Columns.IndexOf(dataColumn) + 1].Value = dataRow.ItemArray[
                        dt.Columns.IndexOf(dataColumn)];
                }
            }

            // Widths are fitted again after the data is filled in, so they account for cell values
            // and not only for header text.
            foreach (DataColumn dataColumn in dt.Columns)
            {
                var firstRow = worksheet.Cells[1, dt.Columns.IndexOf(dataColumn) + 1];
                firstRow.AutoFitColumns();
            }

            package.Save();
            package.Dispose();

            return stream.ToArray();
        }

        public ActionResult GetDbContextCode(string id)
        {
            // The relative path is resolved against the process's current working directory.
            string text = System.IO.File.ReadAllText("App_Data/dbcontext.template");

            string templateModelC = "";
            string templateDbSet = "";

            var executingAssembly = typeof(BaseController<T>).Assembly;
            // Only types whose immediate base is Base are included; subclasses of those are
            // skipped.
            var list = executingAssembly.GetTypes().Where(i => i.BaseType == typeof(Base));
            foreach (var type in list)
            {
                // For a type named Author this appends "public DbSet<Author> Author { get; set; }"
                // followed by CRLF.
                templateDbSet += ($"public DbSet<{type.Name}> {type.Name} " + "{ get; set; }\r\n");
                templateModelC += ($"modelBuilder.Entity<{type.Name}>().ToTable(\"{type.Name}\");\r\n");
            }

            // The id from the route becomes the {name} placeholder. The accumulated DbSet and
            // ToTable lines fill {tables} and {modelC}.
            text = text.Replace("{name}", id);
            text = text.Replace("{tables}", templateDbSet);
            text = text.Replace("{modelC}", templateModelC);


            return File(Encoding.UTF8.GetBytes(text), "text/plain");
        }

        public ActionResult GetDataTypes()
        {
            // Each DataType member is written as its name followed by CRLF, one per line.
            var values = Enum.GetValues(typeof(System.ComponentModel.DataAnnotations.DataType));
            string str = "";

            foreach (var value in values)
                str += value + "\r\n";


            return File(Encoding.UTF8.GetBytes(str), "text/plain");
        }
    }
}
