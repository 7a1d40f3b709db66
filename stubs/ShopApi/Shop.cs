// The shop's rules: one public method for each API call, named as the app calls it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace ShopApi
{
    public sealed class Shop
    {
        const int PageSize = 6;
        readonly Data data;

        public Shop(string seedPath) { data = Data.Load(seedPath); }

        // The call's answer in JSON, or null when there is no such call.
        public string Call(string method, Body body)
        {
            var call = GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (call == null || call.Name == nameof(Call))
                return null;
            lock (data)
                return JsonSerializer.Serialize(call.Invoke(this, new object[] { body }));
        }

        static object Message(bool status, string body, int count = 0)
            => new { Status = status, Title = status ? "موفق" : "خطا", Body = body, TedadProduct = count };

        static readonly object Guest = Message(false, "ابتدا به برنامه ورود کنید");

        Customer Who(Body b) => data.Customers.FirstOrDefault(c => c.Id == b.Id("IdCustomer"));

        Product ProductOf(int id) => data.Products.FirstOrDefault(p => p.Id == id);

        int InCart(Guid customer, int product) => data.Cart.FirstOrDefault(l => l.Customer == customer && l.Product == product)?.Count ?? 0;

        object ProductView(Product p, Guid customer) => new
        {
            p.Inventory, p.MaxSelect, p.NameFa, p.NameEn, NameEnSlug = p.Slug, ImageName = p.Image, Title = p.NameFa, Alt = p.NameEn,
            TotalPrice = p.Price, p.Rating, IdProduct = p.Id, IdProductInventory = p.Id, TedadDarBag = InCart(customer, p.Id),
        };

        // ---- account
        public object Login(Body b)
        {
            var c = data.Customers.FirstOrDefault(x => string.Equals(x.Email, b.Text("Email"), StringComparison.OrdinalIgnoreCase) && x.Password == b.Text("Password"));
            if (c == null)
                return new { Status = false, Title = "خطا", Body = "ایمیل یا رمز عبور اشتباه است" };
            return new { Status = true, Title = "موفق", Body = "خوش آمدید", Key = c.Id.ToString(), c.Email, c.IsNamayande, c.Darsad, c.Ghymat, c.NamayandeType, c.CodeIntroduced };
        }

        public object SendForgotPassword(Body b)
            => data.Customers.Any(c => string.Equals(c.Email, b.Text("Email"), StringComparison.OrdinalIgnoreCase))
                ? Message(true, "لینک بازیابی رمز عبور به ایمیل شما ارسال شد") : Message(false, "این ایمیل ثبت نشده است");

        public object UserChangePassword(Body b)
        {
            var c = Who(b);
            if (c == null)
                return Guest;
            if (c.Password != b.Text("CurentPassword"))
                return Message(false, "رمز عبور فعلی اشتباه است");
            if (string.IsNullOrWhiteSpace(b.Text("NewPassword")))
                return Message(false, "رمز عبور جدید را وارد کنید");
            c.Password = b.Text("NewPassword");
            return Message(true, "رمز عبور تغییر کرد");
        }

        public object ProfileIndex(Body b)
        {
            var id = b.Id("IdCustomer");
            var tickets = data.Tickets.Where(t => t.Customer == id && t.Parent == null).ToList();
            var coupons = data.Coupons.Where(c => c.Customer == id).ToList();
            var orders = data.Orders.Where(o => o.Customer == id).ToList();
            return new
            {
                OrderOk = orders.Count(o => o.Status != 1), OrderNo = orders.Count(o => o.Status == 1),
                Favorite = data.Favorites.Count(f => f.Customer == id), Comment = data.Comments.Count(c => c.Customer == id),
                ProductNotify = data.Notifies.Count(n => n.Customer == id),
                TicketOpen = tickets.Count(t => t.Status == 1), TicketReplay = tickets.Count(t => t.Status == 2), TicketClose = tickets.Count(t => t.Status == 3),
                CouponOk = coupons.Count(IsActive), CouponNo = coupons.Count(c => !IsActive(c)),
            };
        }

        public object RightMenuUserProfile(Body b)
        {
            var c = Who(b) ?? new Customer();
            return new { c.Email, c.CodeIntroduced, Namayande = new { c.IsNamayande, c.Darsad, c.Ghymat, c.NamayandeType } };
        }

        // ---- products
        public object GetListProductCategorie(Body b)
            => data.Categories.Select(c => new { c.Id, c.NameFa, c.NameEn, NameEnSlug = c.Slug });

        IEnumerable<Product> InCategory(string slug) => slug == "all-category" ? data.Products : data.Products.Where(p => p.Category == slug);

        public object GetListProductForCategorie(Body b)
        {
            var all = InCategory(b.Text("Title")).ToList();
            int page = Math.Max(1, b.Number("PageIndex"));
            var id = b.Id("IdCustomer");
            return new
            {
                PageSize, CurentPage = page, TotalRows = all.Count,
                ProductByCategorie = all.Skip((page - 1) * PageSize).Take(PageSize).Select(p => ProductView(p, id)),
            };
        }

        public object GetListProductForCategorie2(Body b) => InCategory(b.Text("Title")).Select(p => ProductView(p, b.Id("IdCustomer")));

        public object GetListProductHomePageSelect(Body b)
            => data.Products.Where(p => p.Sections.Contains(b.Number("IdType"))).Select(p => ProductView(p, b.Id("IdCustomer")));

        public object GetListSlideShow(Body b)
            => data.Slides.Where(s => s.Active && s.Type == b.Number("IdType"))
                .Select(s => new { s.Id, s.Title, AddressUrl = s.Url, s.Image, IsActive = s.Active, IdTypeSlider = s.Type });

        public object GetListProductByIdCategorie(Body b)
        {
            var text = b.Text("Title") ?? "";
            return data.Products.Where(p => p.NameEn.Contains(text, StringComparison.OrdinalIgnoreCase) || p.NameFa.Contains(text, StringComparison.OrdinalIgnoreCase))
                .Select(p => new { p.NameFa, p.NameEn, NameEnSlug = p.Slug });
        }

        // ---- cart
        public object AddToCart(Body b)
        {
            var c = Who(b);
            if (c == null)
                return Guest;
            var p = ProductOf(b.Number("IdProduct"));
            if (p == null)
                return Message(false, "محصول یافت نشد");
            var line = data.Cart.FirstOrDefault(l => l.Customer == c.Id && l.Product == p.Id);
            int count = (b.Number("IsPlus") == 1 ? line?.Count ?? 0 : 0) + b.Number("Tedad");
            if (count > p.MaxSelect)
                return Message(false, $"حداکثر تعداد قابل انتخاب {p.MaxSelect} عدد است", line?.Count ?? 0);
            if (count > p.Inventory)
                return Message(false, $"موجودی این محصول {p.Inventory:0} عدد است", line?.Count ?? 0);
            if (line == null)
                data.Cart.Add(line = new CartLine { Customer = c.Id, Product = p.Id });
            line.Count = count;
            if (count <= 0)
                data.Cart.Remove(line);
            return Message(true, "سبد خرید به روز شد", Math.Max(count, 0));
        }

        public object ShoppingCartDetailDeleteProduct(Body b)
        {
            var c = Who(b);
            if (c == null)
                return Guest;
            int removed = data.Cart.RemoveAll(l => l.Customer == c.Id && l.Product == b.Number("IdProduct"));
            return removed > 0 ? Message(true, "از سبد خرید شما حذف شد") : Message(false, "این محصول در سبد خرید نیست");
        }

        public object ShoppingCartDetailDeleteAll(Body b)
        {
            var c = Who(b);
            if (c == null)
                return Guest;
            data.Cart.RemoveAll(l => l.Customer == c.Id);
            return Message(true, "سبد خرید خالی شد");
        }

        public object GetListProductShopingCart(Body b)
            => data.Cart.Where(l => l.Customer == b.Id("IdCustomer")).Select(l => (l, p: ProductOf(l.Product)))
                .Select(x => new { IdProduct = x.p.Id, x.p.NameFa, x.p.NameEn, Tedad = x.l.Count, ImageName = x.p.Image, TotalPrice = x.p.Price * x.l.Count, x.p.MaxSelect });

        // ---- search keys
        public object GetListSearchKey(Body b)
            => data.SearchKeys.Where(k => k.Customer == b.Id("IdCustomer")).OrderBy(k => !k.Pin)
                .Select(k => new { k.Text, Pin = k.Pin ? "PinIcon" : "PinCloseIcon" });

        SearchKey KeyOf(Body b) => data.SearchKeys.FirstOrDefault(k => k.Customer == b.Id("IdCustomer") && k.Text == b.Text("Text"));

        public object SearchKeyAdd(Body b)
        {
            if (Who(b) == null || string.IsNullOrWhiteSpace(b.Text("Text")) || KeyOf(b) != null)
                return false;
            data.SearchKeys.Add(new SearchKey { Customer = b.Id("IdCustomer"), Text = b.Text("Text") });
            return true;
        }

        public object SearchKeyDelete(Body b) => data.SearchKeys.Remove(KeyOf(b));

        public object SearchKeyChangePin(Body b)
        {
            var key = KeyOf(b);
            if (key != null)
                key.Pin = b.Flag("IsPin");
            return key != null;
        }

        // ---- addresses
        public object GetListProvince(Body b) => data.Provinces.Select(p => new { Id = p.Id.ToString(), p.Name });

        public object GetListCity(Body b)
            => (data.Provinces.FirstOrDefault(p => p.Id == b.Number("IdProvince"))?.Cities ?? new List<City>()).Select(c => new { Id = c.Id.ToString(), c.Name });

        public object GetListCustomerAddres(Body b)
        {
            int active = b.Number("IsActive");
            return data.Addresses.Where(a => a.Customer == b.Id("IdCustomer") && (active == 2 || a.Active == (active == 1))).Select(a =>
            {
                var province = data.Provinces.First(p => p.Cities.Any(c => c.Id == a.City));
                var city = province.Cities.First(c => c.Id == a.City);
                var fullName = a.FirstName + " " + a.LastName;
                return new
                {
                    a.Id, FullName = fullName, a.Addres, a.PostalCode, a.Phone, a.Mobile, CityName = city.Name, ProvinceName = province.Name,
                    IdCity = city.Id, IdProvince = province.Id, IsActive = a.Active,
                    TotalAdress = $"{province.Name}، {city.Name}، {a.Addres}، کد پستی {a.PostalCode}، گیرنده {fullName}، موبایل {a.Mobile}",
                };
            });
        }

        public object AdresSaveMobile(Body b)
        {
            var c = Who(b);
            if (c == null)
                return Guest;
            if (!data.Provinces.Any(p => p.Cities.Any(x => x.Id == b.Number("IdCity"))))
                return Message(false, "شهر انتخاب شده یافت نشد");
            data.Addresses.Add(new Address
            {
                Id = data.Addresses.Select(a => a.Id).DefaultIfEmpty().Max() + 1, Customer = c.Id, City = b.Number("IdCity"), Active = true,
                FirstName = b.Text("FirstName"), LastName = b.Text("LastName"), Mobile = b.Text("Mobile"), Phone = b.Text("Phone"),
                PostalCode = b.Text("PostalCode"), Addres = b.Text("Addres"),
            });
            return Message(true, "آدرس ثبت شد");
        }

        object SetAddress(Body b, bool active)
        {
            var a = data.Addresses.FirstOrDefault(x => x.Id == b.Number("Id") && x.Customer == b.Id("IdCustomer"));
            if (a == null)
                return Message(false, "آدرس یافت نشد");
            a.Active = active;
            return Message(true, active ? "آدرس فعال شد" : "آدرس غیرفعال شد");
        }

        public object OnAdressMobile(Body b) => SetAddress(b, true);
        public object OffAdressMobile(Body b) => SetAddress(b, false);

        // ---- orders and coupons
        static readonly string[] OrderStatus = { "", "در انتظار پرداخت", "پرداخت شده", "ارسال شده" };

        object OrderView(Order o)
        {
            var a = data.Addresses.FirstOrDefault(x => x.Id == o.Address);
            return new
            {
                o.Id, ShomareSefaresh = o.Number, CreateDate = Dates.Persian(o.Date), CostPost = o.CostPost,
                TotalCost = o.Lines.Sum(l => l.Price * l.Count) + o.CostPost - o.Discount, o.CouponCode, DiscountCouponPrice = o.Discount,
                a?.Addres, a?.Mobile, FullName = a == null ? null : a.FirstName + " " + a.LastName,
                IdOrderStatus = o.Status, OrderStatus = OrderStatus[o.Status], ShomareMarsoleh = o.Tracking,
                data.Customers.FirstOrDefault(c => c.Id == o.Customer)?.Email,
            };
        }

        public object GetListOrderForUser(Body b) => data.Orders.Where(o => o.Customer == b.Id("IdCustomer")).Select(OrderView);

        public object GetOrderForBankPayment(Body b)
        {
            var o = data.Orders.FirstOrDefault(x => x.Id == b.Id("Id"));
            return new
            {
                Master = o == null ? null : OrderView(o),
                Detail = (o?.Lines ?? new List<OrderLine>()).Select((l, i) => new
                {
                    Row = i + 1, Tedad = l.Count, UnitPrice = l.Price, TotalCost = l.Price * l.Count, ProductOf(l.Product).NameFa, ProductOf(l.Product).NameEn, ImageName = ProductOf(l.Product).Image,
                }),
            };
        }

        // A coupon can be used while it is on, not expired and not used up.
        static bool IsActive(Coupon c) => c.Active && c.Expire >= DateTime.Today && c.Used < c.Quantity;

        public object DiscountCoupon(Body b)
            => data.Coupons.Where(c => c.Customer == b.Id("IdCustomer")).Select((c, i) => new
            {
                R = i + 1, c.Id, CouponName = c.Name, CouponCode = c.Code, c.Darsad, c.Amount, c.Quantity, ExpireDate = c.Expire,
                ExpireDateString = Dates.Persian(c.Expire), IsActive = IsActive(c), IdCustomer = c.Customer, IdCouponType = c.Type,
                CouponTypeName = c.Type == 1 ? "درصدی" : "مبلغی", DaysLeft = Math.Max(0, (c.Expire.Date - DateTime.Today).Days),
                UsedNumber = c.Used, Remained = c.Quantity - c.Used, DiscountOrder = data.Orders.Where(o => o.CouponCode == c.Code).Sum(o => o.Discount),
            });

        // ---- the customer's lists
        public object GetListProductFavorite(Body b)
        {
            var c = Who(b);
            return data.Favorites.Where(f => f.Customer == c?.Id).Select(f => new { Product = ProductView(ProductOf(f.Product), f.Customer), f })
                .Select(x => Merge(x.Product, new { IdProductFavorite = x.f.Id, c.Email, FavoriteDate = Dates.Persian(x.f.Date) }));
        }

        // The product's fields with the list's own beside them.
        static Dictionary<string, object> Merge(params object[] parts)
            => parts.SelectMany(p => p.GetType().GetProperties().Select(f => (f.Name, Value: f.GetValue(p)))).ToDictionary(f => f.Name, f => f.Value);

        public object DeleteFavorite(Body b)
            => data.Favorites.RemoveAll(f => f.Id == b.Number("IdProductFavorite") && f.Customer == b.Id("IdCustomer")) > 0
                ? Message(true, "از علاقه مندی ها حذف شد") : Message(false, "علاقه مندی یافت نشد");

        public object GetListProductNotify(Body b)
            => data.Notifies.Where(n => n.Customer == b.Id("IdCustomer")).Select(n => ProductView(ProductOf(n.Product), n.Customer));

        public object DeleteProductNotify(Body b)
            => data.Notifies.RemoveAll(n => n.Product == b.Number("IdProduct") && n.Customer == b.Id("IdCustomer")) > 0
                ? Message(true, "اطلاع رسانی حذف شد") : Message(false, "اطلاع رسانی یافت نشد");

        public object GetListProductComment(Body b)
        {
            var c = Who(b);
            return data.Comments.Where(x => x.Customer == c?.Id).Select(x => new
            {
                x.Id, Description = x.Text, CreateDate = Dates.Persian(x.Date), EmailCustomer = c.Email, ProductOf(x.Product).NameFa,
                NameEnSlug = ProductOf(x.Product).Slug, IsActive = x.Active, IdProduct = x.Product,
            });
        }

        public object DeleteProductComment(Body b)
        {
            var comment = data.Comments.FirstOrDefault(x => x.Id == b.Number("IdProductComment") && x.Customer == b.Id("IdCustomer"));
            if (comment == null)
                return Message(false, "نظر یافت نشد");
            if (comment.Active)
                return Message(false, "نظر تایید شده قابل حذف نیست");
            data.Comments.Remove(comment);
            return Message(true, "نظر حذف شد");
        }

        // ---- tickets and messages
        static readonly string[] TicketStatus = { "", "باز", "پاسخ داده شده", "بسته شده" };

        public object GetListTicketCategorie(Body b) => data.TicketCategories.Select(c => new { c.Id, c.Title });

        public object GetListTicketCustomer(Body b)
        {
            var c = Who(b);
            return data.Tickets.Where(t => t.Customer == c?.Id).Select(t => new
            {
                t.Id, IdParent = t.Parent, CreateDate = Dates.Persian(t.Date), t.Title, t.Body, IdStatus = t.Status,
                TicketCategorie = data.TicketCategories.FirstOrDefault(x => x.Id == t.Category)?.Title, TicketStatus = TicketStatus[t.Status],
                EmailAdmin = t.Admin, EmailCustomer = c.Email,
            });
        }

        public object TicketSave(Body b)
        {
            var c = Who(b);
            if (c == null || string.IsNullOrWhiteSpace(b.Text("Subject")) || string.IsNullOrWhiteSpace(b.Text("Message"))
                || !data.TicketCategories.Any(x => x.Id == b.Number("IdDepartment")))
                return false;
            data.Tickets.Add(new Ticket
            {
                Id = data.Tickets.Select(t => t.Id).DefaultIfEmpty().Max() + 1, Customer = c.Id, Category = b.Number("IdDepartment"),
                Title = b.Text("Subject"), Body = b.Text("Message"), Date = DateTime.Now, Status = 1,
            });
            return true;
        }

        public object SendContactUs(Body b)
        {
            var email = b.Text("Email") ?? "";
            if (!System.Net.Mail.MailAddress.TryCreate(email, out var address) || address.Address != email)
                return Message(false, "ایمیل وارد شده معتبر نیست");
            if (string.IsNullOrWhiteSpace(b.Text("Message")))
                return Message(false, "متن پیام را وارد کنید");
            data.ContactMessages.Add(new ContactMessage { Email = email, Message = b.Text("Message"), Date = DateTime.Now });
            return Message(true, "پیام شما ارسال شد");
        }
    }
}
