/*
 * Serves list, create, edit, delete and Excel export pages for any model type through reflection
 * and Entity Framework. Query loads rows with their related entities, and Table flattens them into
 * a DataTable whose first column is the key. Index, Delete and Export all render that table.
 * Create and Edit share Form, which builds inputs and drop-downs, and Save, which either writes
 * the entity or shows the form again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data;
using System.Linq;
using System.Reflection;
using GenericMVC.Models;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;

namespace GenericMVC.Controllers
{
    public class GenericController<TModel, T> : BaseController<T>
        where TModel : Base, new()
        where T : DbContext, ICustomDbContext
    {
        public GenericController(T context, IConfiguration config) : base(context, config)
        {
        }

        public override void OnActionExecuting(ActionExecutingContext context)
        {
            base.OnActionExecuting(context);
            // Runs before every action, so each page gets the model class's
            // DisplayTableNameAttribute name as its title.
            ViewBag.Title = typeof(TModel).GetCustomAttribute<DisplayTableNameAttribute>().Name;
        }

        public IActionResult Index()
        {
            return View(Table(Query()));
        }

        public IActionResult Create()
        {
            return Form(new TModel());
        }

        [HttpPost]
        public IActionResult Create(TModel model)
        {
            return Save(model, EntityState.Added);
        }

        public IActionResult Edit(Int32 id)
        {
            return Form(_context.Set<TModel>().Find(id));
        }

        [HttpPost]
        public IActionResult Edit(TModel model)
        {
            return Save(model, EntityState.Modified);
        }

        public IActionResult Delete(Int32 id)
        {
            // Builds the same table as Index, filtered to one row, so the confirmation shows
            // foreign key text rather than IDs.
            return View("Delete", Table(Query().Where(i => i.ID == id)));
        }

        /// <summary>
        /// The POST handler needs another C# name because its parameters match the GET Delete, and
        /// ActionName keeps both on the Delete URL.
        /// </summary>
        [HttpPost, ActionName("Delete")]
        public IActionResult DeleteConfirmed(Int32 id)
        {
            _context.Remove(_context.Set<TModel>().Find(id));
            _context.SaveChanges();
            return RedirectToAction("Index");
        }

        public IActionResult Export()
        {
            DataTable dt = Table(Query());
            // Drops the ID column, so a Genre sheet starts with Name.
            dt.Columns.RemoveAt(0);
            return File(DataTableToExcel(dt), "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", dt.TableName + ".xlsx");
        }

        private IActionResult Save(TModel model, EntityState state)
        {
            // Invalid input, such as an empty required Title, shows the form again with its errors
            // and writes nothing.
            if (!ModelState.IsValid)
                return Form(model);

            // Added inserts the row, and Modified updates every column of the row whose key is
            // model.ID.
            _context.Entry(model).State = state;
            _context.SaveChanges();
            return RedirectToAction("Index");
        }

        private IActionResult Form(TModel model)
        {
            List<PropertyInfo> fields = Columns().Where(p => p.CanWrite).ToList();
            ViewBag.Fields = fields;
            // Each foreign key, such as BookID, gets a drop-down built from GetTable of its
            // navigation's type (Book). The drop-down is stored under the foreign key's name so
            // the view can match it to that field.
            ViewBag.Lists = fields.Where(p => Navigation(p) != null)
                .ToDictionary(p => p.Name, p => new SelectList(_context.GetTable(Navigation(p).PropertyType), "Key", "Value"));
            return View("Form", model);
        }

        // The navigations of the model, and theirs but those that lead back to the model.
        private IQueryable<TModel> Query()
        {
            IQueryable<TModel> query = _context.Set<TModel>();
            var entity = _context.Model.FindEntityType(typeof(TModel));
            foreach (var navigation in entity.GetNavigations())
            {
                query = query.Include(navigation.Name);
                foreach (var next in navigation.TargetEntityType.GetNavigations().Where(i => i.TargetEntityType != entity))
                    query = query.Include(navigation.Name + "." + next.Name);
            }
            return query;
        }

        // The key, then a column for each simple property but the key; a foreign key shows its navigation's text.
        private DataTable Table(IEnumerable<TModel> rows)
        {
            List<PropertyInfo> columns = Columns();
            DataTable dt = new DataTable(typeof(TModel).Name);
            // Columns leaves out the key, so it is added here first and filled from row.ID.
            dt.Columns.Add("ID", typeof(Int32));
            foreach (PropertyInfo p in columns)
                dt.Columns.Add(p.GetCustomAttribute<DisplayAttribute>()?.Name ?? p.Name, typeof(Object));

            foreach (TModel row in rows)
                dt.Rows.Add(new Object[] { row.ID }.Concat(columns.Select(p => Navigation(p) == null ? p.GetValue(row) : Navigation(p).GetValue(row)?.ToString())).ToArray());
            return dt;
        }

        private List<PropertyInfo> Columns()
        {
            return typeof(TModel).GetProperties()
                .Where(p => !p.IsDefined(typeof(KeyAttribute)) && TypeDescriptor.GetConverter(p.PropertyType).CanConvertFrom(typeof(String)))
                .ToList();
        }

        private PropertyInfo Navigation(PropertyInfo foreignKey)
        {
            // The attribute names the navigation property on the same model, so BookID gives Book,
            // and a property without the attribute gives null.
            String name = foreignKey.GetCustomAttribute<ForeignKeyAttribute>()?.Name;
            return name == null ? null : typeof(TModel).GetProperty(name);
        }
    }
}
