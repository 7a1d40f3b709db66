// The shop's data, as seed.json holds it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

namespace ShopApi
{
    public class Customer { public Guid Id; public string Email, Password, NamayandeType; public int CodeIntroduced, Darsad, Ghymat; public bool IsNamayande; }
    public class Category { public int Id; public string NameFa, NameEn, Slug; }
    public class Product { public int Id, MaxSelect, Rating; public string NameFa, NameEn, Slug, Image, Category; public decimal Price, Inventory; public List<int> Sections = new List<int>(); }
    public class Slide { public int Id, Type; public string Title, Image, Url; public bool Active; }
    public class City { public int Id; public string Name; }
    public class Province { public int Id; public string Name; public List<City> Cities = new List<City>(); }
    public class Address { public int Id, City; public Guid Customer; public string FirstName, LastName, Mobile, Phone, PostalCode, Addres; public bool Active; }
    public class CartLine { public Guid Customer; public int Product, Count; }
    public class SearchKey { public Guid Customer; public string Text; public bool Pin; }
    public class OrderLine { public int Product, Count; public decimal Price; }
    public class Order { public Guid Id, Customer; public int Number, Status, CostPost, Address; public DateTime Date; public string CouponCode, Tracking; public decimal Discount; public List<OrderLine> Lines = new List<OrderLine>(); }
    public class Coupon { public int Id, Type, Darsad, Amount, Quantity, Used; public Guid Customer; public string Name, Code; public DateTime Expire; public bool Active; }
    public class Favorite { public int Id, Product; public Guid Customer; public DateTime Date; }
    public class Notify { public Guid Customer; public int Product; }
    public class Comment { public int Id, Product; public Guid Customer; public string Text; public DateTime Date; public bool Active; }
    public class TicketCategory { public int Id; public string Title; }
    public class Ticket { public int Id, Category, Status; public int? Parent; public Guid Customer; public string Title, Body, Admin; public DateTime Date; }
    public class ContactMessage { public string Email, Message; public DateTime Date; }

    public class Data
    {
        public List<Customer> Customers = new List<Customer>();
        public List<Category> Categories = new List<Category>();
        public List<Product> Products = new List<Product>();
        public List<Slide> Slides = new List<Slide>();
        public List<Province> Provinces = new List<Province>();
        public List<Address> Addresses = new List<Address>();
        public List<CartLine> Cart = new List<CartLine>();
        public List<SearchKey> SearchKeys = new List<SearchKey>();
        public List<Order> Orders = new List<Order>();
        public List<Coupon> Coupons = new List<Coupon>();
        public List<Favorite> Favorites = new List<Favorite>();
        public List<Notify> Notifies = new List<Notify>();
        public List<Comment> Comments = new List<Comment>();
        public List<TicketCategory> TicketCategories = new List<TicketCategory>();
        public List<Ticket> Tickets = new List<Ticket>();
        public List<ContactMessage> ContactMessages = new List<ContactMessage>();

        public static Data Load(string path)
            => JsonSerializer.Deserialize<Data>(System.IO.File.ReadAllText(path), new JsonSerializerOptions { IncludeFields = true, PropertyNameCaseInsensitive = true });
    }

    // A request's JSON body.
    public sealed class Body
    {
        readonly JsonElement json;
        public Body(JsonElement json) { this.json = json; }

        JsonElement? Get(string name) => json.ValueKind == JsonValueKind.Object && json.TryGetProperty(name, out var v) ? v : (JsonElement?)null;

        public string Text(string name) => Get(name) is JsonElement v && v.ValueKind == JsonValueKind.String ? v.GetString() : Get(name)?.ToString();
        public int Number(string name) => (int)(Get(name) is JsonElement v && v.ValueKind == JsonValueKind.Number ? v.GetDecimal() : 0);
        public bool Flag(string name) => Get(name)?.ValueKind == JsonValueKind.True;
        public Guid Id(string name) => Guid.TryParse(Text(name), out var id) ? id : Guid.Empty;
    }

    static class Dates
    {
        // The shop shows dates in the Persian calendar.
        public static string Persian(DateTime date)
        {
            var calendar = new PersianCalendar();
            return $"{calendar.GetYear(date)}/{calendar.GetMonth(date):00}/{calendar.GetDayOfMonth(date):00}";
        }
    }
}
