// Stand-in for the shop's JSON API server (https://www.shop.example/Api/), which cannot be had here:
// one POST /Api/<Method> for each call of the app's Services/BLL.cs, answering from data kept in memory and
// seeded from seed.json at start. Start it with: dotnet ShopApi.dll --urls http://127.0.0.1:5080
using System;
using System.IO;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace ShopApi
{
    public static class ShopServer
    {
        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateSlimBuilder(args);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            var app = builder.Build();
            var shop = new Shop(Path.Combine(AppContext.BaseDirectory, "seed.json"));
            app.MapPost("/Api/{method}", async (string method, HttpRequest request) =>
            {
                var text = await new StreamReader(request.Body).ReadToEndAsync();
                using var body = JsonDocument.Parse(string.IsNullOrWhiteSpace(text) ? "{}" : text);
                var answer = shop.Call(method, new Body(body.RootElement));
                return answer == null ? Results.NotFound() : Results.Text(answer, "application/json");
            });
            return app;
        }

        public static void Main(string[] args) => Build(args).Run();
    }
}
