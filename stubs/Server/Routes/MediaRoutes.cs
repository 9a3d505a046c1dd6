// Stands in for the ZennoVex app's back-end server: the media asset service of attachments (Services/Api/Services/Common/AttachmentApiService), answering {"result": ...}.
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace ZennoVex.Server.Routes
{
    /// <summary>
    /// Uploaded files are kept in "mediaAssets" (entity type and id they belong to, the bytes) and
    /// listed, copied, moved and deleted as the app asks; each asset's url serves its bytes.
    /// </summary>
    public static class MediaRoutes
    {
        public static void MapMediaRoutes(this WebApplication app, DataStore store)
        {
            app.MapPost("/core/services/media/asset/upload", async (HttpContext context) =>
            {
                var (form, uploads) = await ReadUploads(context);

                return Api.Authorized(context, user =>
                {
                    if (form == null || uploads.Count == 0)
                    {
                        return Results.BadRequest();
                    }

                    var saved = uploads.Select(upload => store.Add("mediaAssets", new JsonObject
                    {
                        ["id"] = Guid.NewGuid().ToString(),
                        ["fileName"] = upload.File.FileName,
                        ["contentType"] = upload.File.ContentType,
                        ["owningEntity"] = form["EntityType"].ToString(),
                        ["owningEntityId"] = form["EntityId"].ToString(),
                        ["containerObjectType"] = form["ContainerObjectType"].ToString(),
                        ["containerObjectId"] = form["ContainerObjectId"].ToString(),
                        ["clientSynchronizationGuid"] = upload.File.Headers["Client-Synchronization-Guid"].ToString(),
                        ["creatorId"] = user["id"]!.DeepClone(),
                        ["createdAt"] = DateTime.UtcNow.ToString("o"),
                        ["bytes"] = Convert.ToBase64String(upload.Bytes)
                    })).ToList();
                    return Api.Selnerio(new JsonArray(saved.Select(x => (JsonNode)Dto(context, x)).ToArray()));
                });
            });

            app.MapGet("/core/services/media/asset/list", (HttpContext context) =>
                Api.Authorized(context, user =>
                {
                    // Asked by type alone (the galleries), every asset of the type; an EntityId given
                    // empty (a task without an attachments group) owns none.
                    var type = context.Request.Query["EntityType"].ToString();
                    var id = context.Request.Query["EntityId"].ToString();
                    var assets = store.Items("mediaAssets").Where(x => x["owningEntity"]?.ToString() == type && (!context.Request.Query.ContainsKey("EntityId") || (id != string.Empty && x["owningEntityId"]?.ToString() == id)));
                    return Api.Selnerio(new JsonArray(assets.Select(x => (JsonNode)Dto(context, x)).ToArray()));
                }));

            app.MapPost("/core/services/media/asset/ListAssetsOneEntityTypeMultipleEntityIds", async (HttpContext context) =>
            {
                var body = await Api.ReadObject(context.Request);
                return Api.Authorized(context, user =>
                {
                    var type = body["entityType"]?.ToString();
                    var ids = ElasticSearch.Values(body["entityIds"]).ToHashSet();
                    var assets = store.Items("mediaAssets").Where(x => x["owningEntity"]?.ToString() == type && ids.Contains(x["owningEntityId"]?.ToString()));
                    return Api.Selnerio(new JsonArray(assets.Select(x => (JsonNode)Dto(context, x)).ToArray()));
                });
            });

            // Copies (or, with deleteSource, moves) every asset of one entity to another.
            app.MapPost("/core/services/media/asset/copyAll", async (HttpContext context) =>
            {
                var body = await Api.ReadObject(context.Request);
                return Api.Authorized(context, user =>
                {
                    var sources = store.Items("mediaAssets").Where(x => x["owningEntity"]?.ToString() == body["fromEntityType"]?.ToString() && x["owningEntityId"]?.ToString() == body["fromEntityId"]?.ToString()).ToList();
                    foreach (var source in sources)
                    {
                        var copy = (JsonObject)source.DeepClone();
                        copy["id"] = Guid.NewGuid().ToString();
                        copy["owningEntity"] = body["toEntityType"]?.DeepClone();
                        copy["owningEntityId"] = body["toEntityId"]?.DeepClone();
                        store.Collection("mediaAssets").Add(copy);
                        if (body["deleteSource"]?.GetValue<bool>() == true)
                        {
                            store.Collection("mediaAssets").Remove(source);
                        }
                    }

                    return Api.Selnerio(true);
                });
            });

            app.MapPost("/core/services/media/asset/deleteall", async (HttpContext context) =>
            {
                var body = await Api.ReadObject(context.Request);
                return Api.Authorized(context, user =>
                {
                    var keys = ElasticSearch.Values(body["keys"]).ToHashSet();
                    var assets = store.Collection("mediaAssets");
                    var removed = assets.OfType<JsonObject>().Where(x => keys.Contains(x["id"]?.ToString())).ToList();
                    foreach (var asset in removed)
                    {
                        assets.Remove(asset);
                    }

                    return Api.Selnerio(removed.Count > 0);
                });
            });

            app.MapTicketAttachmentRoutes(store);

            app.MapGet("/core/services/media/asset/file/{id}", (HttpContext context, string id) =>
                Api.Authorized(context, user =>
                {
                    var asset = store.Find("mediaAssets", id);
                    return asset == null
                        ? Results.NotFound()
                        : Results.File(Convert.FromBase64String(asset["bytes"]!.ToString()), asset["contentType"]?.ToString() ?? "application/octet-stream", asset["fileName"]?.ToString());
                }));
        }

        /// <summary>
        /// The task made from a quick walk's task gets the walk task's guid as its attachments group:
        /// the app uploaded the walk task's photo under that guid, so the task shows it. A walk task
        /// without one keeps the task's own group.
        /// </summary>
        public static void LinkWalkTask(DataStore store, JsonObject task, JsonObject walkTask)
        {
            if (walkTask["UniqueGuid"] is { } guid)
            {
                store.Items("tasks").First(x => x["objectId"]?.ToString() == task["id"]!.ToString())["attachmentsGroupGuid"] = guid.DeepClone();
            }
        }

        /// <summary>The posted form and each file's bytes, read before the call is authorised.</summary>
        private static async System.Threading.Tasks.Task<(IFormCollection Form, System.Collections.Generic.List<(IFormFile File, byte[] Bytes)> Uploads)> ReadUploads(HttpContext context)
        {
            var form = context.Request.HasFormContentType ? await context.Request.ReadFormAsync() : null;
            var uploads = new System.Collections.Generic.List<(IFormFile File, byte[] Bytes)>();
            foreach (var file in form?.Files ?? new FormFileCollection())
            {
                using var memory = new MemoryStream();
                await file.CopyToAsync(memory);
                uploads.Add((file, memory.ToArray()));
            }
            return (form, uploads);
        }

        /// <summary>
        /// The tickets' own attachment store (old storage; also every ticket comment's picture):
        /// files posted to a ticket are kept in "ticketAttachments" and served back by file name.
        /// </summary>
        public static void MapTicketAttachmentRoutes(this WebApplication app, DataStore store)
        {
            app.MapPost("/api/tickets/{id}/attachments", async (HttpContext context, string id) =>
            {
                var (_, uploads) = await ReadUploads(context);

                return Api.Authorized(context, user =>
                {
                    if (uploads.Count == 0)
                    {
                        return Results.BadRequest();
                    }

                    var saved = uploads.Select(upload =>
                    {
                        var extension = Path.GetExtension(upload.File.FileName).TrimStart('.');
                        return store.Add("ticketAttachments", new JsonObject
                        {
                            ["ticketId"] = id,
                            ["fileName"] = upload.File.FileName,
                            ["displayName"] = upload.File.FileName,
                            ["mimeType"] = upload.File.ContentType,
                            ["fileExtension"] = extension,
                            ["isImage"] = upload.File.ContentType?.StartsWith("image/") == true,
                            ["size"] = upload.Bytes.Length,
                            ["createdAt"] = DateTime.UtcNow.ToString("o"),
                            ["user"] = TicketRoutes.UserRef(user),
                            ["bytes"] = Convert.ToBase64String(upload.Bytes)
                        }).DeepClone();
                    }).ToArray();
                    foreach (var attachment in saved.OfType<JsonObject>())
                    {
                        attachment.Remove("bytes");
                    }

                    return Api.Data(new JsonArray(saved));
                });
            });

            app.MapGet("/api/tickets/{id}/attachments/{fileName}", (HttpContext context, string id, string fileName) =>
                Api.Authorized(context, user =>
                {
                    var attachment = store.Items("ticketAttachments").LastOrDefault(x => x["fileName"]?.ToString() == fileName);
                    return attachment == null
                        ? Results.NotFound()
                        : Results.File(Convert.FromBase64String(attachment["bytes"]!.ToString()), attachment["mimeType"]?.ToString() ?? "application/octet-stream", fileName);
                }));
        }

        private static JsonObject Dto(HttpContext context, JsonObject asset)
        {
            var url = $"https://{context.Request.Host}/core/services/media/asset/file/{asset["id"]}";
            return new JsonObject
            {
                ["id"] = asset["id"]!.DeepClone(),
                ["fileName"] = asset["fileName"]?.DeepClone(),
                ["contentType"] = asset["contentType"]?.DeepClone(),
                ["url"] = url,
                ["thumbnailUrl"] = url,
                ["owningEntity"] = asset["owningEntity"]?.DeepClone(),
                ["owningEntityId"] = asset["owningEntityId"]?.DeepClone(),
                ["createdAt"] = asset["createdAt"]?.DeepClone()
            };
        }
    }
}
