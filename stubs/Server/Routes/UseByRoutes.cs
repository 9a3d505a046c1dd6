// Stands in for the ZennoVex app's back-end server: use-by inspections (Services/Api/Services/UseBy).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ZennoVex.Server.Routes
{
    /// <summary>
    /// One inspection a day per location (the user's login location; none where the seed says so),
    /// made from the seed's "useByCategories" when first asked for: products are checked off by
    /// action (their state and use-by date stored), categories marked inspected, products off its
    /// checklist (the seed's "useByProducts") searched and added or removed, and the percentage
    /// complete counted; the inspection is then submitted.
    /// </summary>
    public static class UseByRoutes
    {
        private static readonly string[] SecondaryActions = { "Reduce", "DiscardAndEnterDate", "OffShow" };

        public static void MapUseByRoutes(this WebApplication app, DataStore store)
        {
            app.MapGet("/useby/v1/Settings", (HttpContext context) =>
                Api.Authorized(context, user => Api.Raw(store.Object("useBySettings"))));

            app.MapPut("/useby/v1/Inspections", (HttpContext context) =>
                Api.Authorized(context, user => Api.Data(Dto(Current(store, user)))));

            app.MapPost("/useby/v1/Inspections/{id:long}/submit", (HttpContext context, long id) =>
                WithInspection(context, store, id, (user, inspection) =>
                {
                    if (store.Object("useBySettings")["require100CompletionBeforeSubmittingChecklist"]?.GetValue<bool>() == true && Percent(inspection) < 100)
                    {
                        return Results.BadRequest();
                    }

                    inspection["status"] = "ManualSubmitted";
                    Touch(inspection);
                    return Api.Data(Dto(inspection));
                }));

            app.MapPost("/useby/v1/Products/productssearch", async (HttpContext context) =>
            {
                var body = await Api.ReadObject(context.Request);
                return Api.Authorized(context, user =>
                {
                    // The app keys a found product as it keys the checklist's copy (inspection id and
                    // product id), so a product on the inspection's checklist is not offered.
                    var text = body["searchText"]?.ToString() ?? string.Empty;
                    var listed = store.Items("useByInspections").Where(x => x["id"]?.ToString() == body["inspectionId"]?.ToString()).SelectMany(Checklist).Select(x => x["id"]!.ToString()).ToHashSet();
                    var products = AllProducts(store).Where(x => !listed.Contains(x["id"]!.ToString()) && ((x["name"]?.ToString() ?? string.Empty).Contains(text, StringComparison.OrdinalIgnoreCase) || x["code"]?.ToString() == text));
                    return Api.Data(Api.Clone(products));
                });
            });

            app.MapPut("/useby/v1/Inspections/{id:long}/inspectedcategories/{categoryId:long}", async (HttpContext context, long id, long categoryId) =>
            {
                var body = await Api.ReadObject(context.Request);
                return WithInspection(context, store, id, (user, inspection) =>
                {
                    var category = (inspection["categories"] as JsonArray)!.OfType<JsonObject>().FirstOrDefault(x => x["id"]?.GetValue<long>() == categoryId);
                    if (category == null)
                    {
                        return Results.NotFound();
                    }

                    var modified = IsModified(inspection, body);
                    var inspected = body["action"]?.ToString() == "Inspected";
                    category["status"] = inspected ? "Inspected" : "NotInspected";
                    category["inspectedByUserId"] = inspected ? user["id"]!.DeepClone() : 0;
                    category["inspectedByFullName"] = inspected ? user["fullName"]?.DeepClone() : null;
                    category["inspectedDateTime"] = inspected ? DateTime.UtcNow.ToString("o") : null;
                    Touch(inspection);
                    return Api.Data(new JsonObject { ["inspectionModificationInformationDto"] = Modification(inspection, modified) });
                });
            });

            app.MapPut("/useby/v1/Inspections/{id:long}/products/{productId:long}", async (HttpContext context, long id, long productId) =>
            {
                var body = await Api.ReadObject(context.Request);
                return WithInspection(context, store, id, (user, inspection) =>
                {
                    var product = Products(inspection).FirstOrDefault(x => x["id"]?.GetValue<long>() == productId);
                    if (product == null)
                    {
                        return Results.NotFound();
                    }

                    var modified = IsModified(inspection, body);
                    var action = body["action"]?.ToString();
                    product["productStateInInspectionString"] = action switch
                    {
                        "Reduce" => "Reduced",
                        "OffShow" => "OffShow",
                        "Unknown" => "NotDone",
                        _ => "Done"
                    };
                    if (action == "EnterDate" || action == "DiscardAndEnterDate")
                    {
                        product["useByDate"] = body["newUseByDate"]?.DeepClone();
                    }

                    product["inspectedById"] = user["id"]!.DeepClone();
                    product["inspectedByFullName"] = user["fullName"]?.DeepClone();
                    product["lastActionDate"] = DateTime.UtcNow.ToString("o");
                    product["primaryAction"] = product["productStateInInspectionString"]!.ToString() == "NotDone" ? "EnterDate" : "Done";
                    Touch(inspection);
                    return Api.Data(new JsonObject
                    {
                        ["inspectionModificationInformationDto"] = Modification(inspection, modified),
                        ["productInformation"] = new JsonObject
                        {
                            ["primaryAction"] = product["primaryAction"]!.DeepClone(),
                            ["secondaryActions"] = product["secondaryActions"]?.DeepClone(),
                            ["inspectedById"] = product["inspectedById"]!.DeepClone(),
                            ["inspectedByFullName"] = product["inspectedByFullName"]?.DeepClone(),
                            ["productStateInInspectionString"] = product["productStateInInspectionString"]!.DeepClone()
                        }
                    });
                });
            });

            app.MapPost("/useby/v1/Inspections/{id:long}/searchedproducts/{productId:long}", (HttpContext context, long id, long productId) =>
                WithInspection(context, store, id, (user, inspection) =>
                {
                    var product = AllProducts(store).FirstOrDefault(x => x["id"]?.GetValue<long>() == productId);
                    if (product == null)
                    {
                        return Results.NotFound();
                    }

                    var added = inspection["savedSearchedProducts"] as JsonArray;
                    var existing = added!.OfType<JsonObject>().FirstOrDefault(x => x["id"]?.GetValue<long>() == productId);
                    if (existing == null)
                    {
                        existing = NewProduct(product);
                        added.Add(existing);
                        Touch(inspection);
                    }

                    return Api.Data(existing);
                }));

            app.MapDelete("/useby/v1/Inspections/{id:long}/searchedproducts", async (HttpContext context, long id) =>
            {
                var body = await Api.ReadObject(context.Request);
                return WithInspection(context, store, id, (user, inspection) =>
                {
                    var ids = ElasticSearch.Values(body["productIds"]).ToHashSet();
                    var added = inspection["savedSearchedProducts"] as JsonArray;
                    foreach (var product in added!.OfType<JsonObject>().Where(x => ids.Contains(x["id"]!.ToString())).ToList())
                    {
                        added.Remove(product);
                    }

                    Touch(inspection);
                    return Api.Data(true);
                });
            });
        }

        /// <summary>
        /// Today's inspection of the user's login location, made on first request; a location of the
        /// seed's "useByLocationsWithoutInspection" has nothing due (no categories, which the app shows
        /// as no inspection due).
        /// </summary>
        private static JsonObject Current(DataStore store, JsonObject user)
        {
            var locationId = (user["loginLocationId"] ?? user["primaryLocationId"])?.ToString();
            var due = !store.Collection("useByLocationsWithoutInspection").Any(x => x?.ToString() == locationId);
            var today = DateTime.UtcNow.Date;
            var inspection = store.Items("useByInspections").FirstOrDefault(x => x["locationId"]?.ToString() == locationId && x["date"]?.ToString() == today.ToString("yyyy-MM-dd"));
            if (inspection != null)
            {
                return inspection;
            }

            var categories = store.Items("useByCategories").Where(_ => due).Select(category => (JsonNode)new JsonObject
            {
                ["id"] = category["id"]!.DeepClone(),
                ["name"] = category["name"]?.DeepClone(),
                ["code"] = category["code"]?.DeepClone(),
                ["status"] = "NotInspected",
                ["subCategories"] = new JsonArray((category["subCategories"] as JsonArray ?? new JsonArray()).OfType<JsonObject>().Select(sub => (JsonNode)new JsonObject
                {
                    ["id"] = sub["id"]!.DeepClone(),
                    ["name"] = sub["name"]?.DeepClone(),
                    ["products"] = new JsonArray((sub["products"] as JsonArray ?? new JsonArray()).OfType<JsonObject>().Select(p => (JsonNode)NewProduct(p)).ToArray())
                }).ToArray())
            }).ToArray();
            inspection = store.Add("useByInspections", new JsonObject
            {
                ["locationId"] = locationId,
                ["date"] = today.ToString("yyyy-MM-dd"),
                ["inspectionDate"] = today.ToString("o"),
                ["dueDateTime"] = today.AddHours(23).AddMinutes(59).ToString("o"),
                ["status"] = "InProgress",
                ["categories"] = new JsonArray(categories),
                ["savedSearchedProducts"] = new JsonArray()
            });
            Touch(inspection);
            return inspection;
        }

        private static JsonObject Dto(JsonObject inspection)
        {
            var categories = (inspection["categories"] as JsonArray)!.OfType<JsonObject>().ToList();
            var due = DateTime.Parse(inspection["dueDateTime"]!.ToString(), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AdjustToUniversal);
            var remaining = due - DateTime.UtcNow;
            return new JsonObject
            {
                ["id"] = inspection["id"]!.DeepClone(),
                ["dueDateTime"] = inspection["dueDateTime"]!.DeepClone(),
                ["inspectionDate"] = inspection["inspectionDate"]!.DeepClone(),
                ["remainingTime"] = remaining > TimeSpan.Zero ? $"{(int)remaining.TotalHours:00}:{remaining.Minutes:00}" : "00:00",
                ["lastModificationDateTime"] = inspection["lastModificationDateTime"]!.DeepClone(),
                ["productCategories"] = new JsonArray(categories.Select(x => (JsonNode)new JsonObject
                {
                    ["id"] = x["id"]!.DeepClone(),
                    ["name"] = x["name"]?.DeepClone(),
                    ["code"] = x["code"]?.DeepClone(),
                    ["subCategories"] = x["subCategories"]?.DeepClone()
                }).ToArray()),
                ["directInspectionCategories"] = new JsonArray(categories.Select(x => (JsonNode)new JsonObject
                {
                    ["id"] = x["id"]!.DeepClone(),
                    ["name"] = x["name"]?.DeepClone(),
                    ["inspectedByUserId"] = x["inspectedByUserId"]?.DeepClone() ?? 0,
                    ["inspectedByFullName"] = x["inspectedByFullName"]?.DeepClone(),
                    ["inspectedDateTime"] = x["inspectedDateTime"]?.DeepClone(),
                    ["status"] = x["status"]?.DeepClone(),
                    ["productCount"] = (x["subCategories"] as JsonArray ?? new JsonArray()).OfType<JsonObject>().Sum(s => (s["products"] as JsonArray)?.Count ?? 0)
                }).ToArray()),
                ["savedSearchedProducts"] = inspection["savedSearchedProducts"]!.DeepClone(),
                ["status"] = inspection["status"]!.DeepClone(),
                ["percentCompleted"] = Percent(inspection)
            };
        }

        private static JsonObject NewProduct(JsonObject product)
        {
            return new JsonObject
            {
                ["id"] = product["id"]!.DeepClone(),
                ["name"] = product["name"]?.DeepClone(),
                ["code"] = product["code"]?.DeepClone(),
                ["useByDate"] = null,
                ["inspectedById"] = 0,
                ["primaryAction"] = "EnterDate",
                ["secondaryActions"] = new JsonArray(SecondaryActions.Select(x => (JsonNode)x).ToArray()),
                ["productStateInInspectionString"] = "NotDone"
            };
        }

        private static IEnumerable<JsonObject> AllProducts(DataStore store)
        {
            return store.Items("useByCategories")
                .SelectMany(x => (x["subCategories"] as JsonArray ?? new JsonArray()).OfType<JsonObject>())
                .SelectMany(x => (x["products"] as JsonArray ?? new JsonArray()).OfType<JsonObject>())
                .Concat(store.Items("useByProducts"));
        }

        private static IEnumerable<JsonObject> Checklist(JsonObject inspection)
        {
            return (inspection["categories"] as JsonArray)!.OfType<JsonObject>()
                .SelectMany(x => (x["subCategories"] as JsonArray ?? new JsonArray()).OfType<JsonObject>())
                .SelectMany(x => (x["products"] as JsonArray ?? new JsonArray()).OfType<JsonObject>());
        }

        private static IEnumerable<JsonObject> Products(JsonObject inspection)
        {
            return Checklist(inspection).Concat((inspection["savedSearchedProducts"] as JsonArray)!.OfType<JsonObject>());
        }

        private static double Percent(JsonObject inspection)
        {
            var products = Products(inspection).ToList();
            return products.Count == 0 ? 0 : Math.Round(100.0 * products.Count(x => x["productStateInInspectionString"]?.ToString() != "NotDone") / products.Count, 1);
        }

        /// <summary>
        /// The change was made on an older copy when the date the app last saw is not the latest.
        /// </summary>
        private static bool IsModified(JsonObject inspection, JsonObject body)
        {
            var seen = body["lastModificationDate"]?.ToString();
            return !string.IsNullOrEmpty(seen) && seen != inspection["lastModificationDateTime"]?.ToString();
        }

        private static JsonObject Modification(JsonObject inspection, bool modified)
        {
            return new JsonObject
            {
                ["lastModificationDate"] = inspection["lastModificationDateTime"]!.DeepClone(),
                ["isModified"] = modified,
                ["isSuccess"] = true,
                ["error"] = null,
                ["percentCompleted"] = Percent(inspection),
                ["useByErrorCode"] = 0
            };
        }

        private static void Touch(JsonObject inspection)
        {
            inspection["lastModificationDateTime"] = DateTime.UtcNow.ToString("o");
        }

        private static IResult WithInspection(HttpContext context, DataStore store, long id, Func<JsonObject, JsonObject, IResult> handler)
        {
            return Api.Authorized(context, user =>
            {
                var inspection = store.Find("useByInspections", id.ToString());
                return inspection == null ? Results.NotFound() : handler(user, inspection);
            });
        }
    }
}
