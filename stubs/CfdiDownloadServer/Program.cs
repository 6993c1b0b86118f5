// Stand-in of the CFDI download API, for running and testing the clients on this machine. It keeps
// everything in memory, checks the credential headers' shape, and neither decrypts them nor
// reaches the SAT: operations are ready at once and cover the metadata saved through ISVDownload.
using System.Collections.Concurrent;
using System.Reflection;
using LanvoDor.CfdiDownload.Client.Schema;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace CfdiDownloadServer
{
    public static class Server
    {
        public static void Main(string[] args)
        {
            Build(args).Run();
        }

        /// <summary>
        /// Builds the app; args take the host's options, such as --urls.
        /// </summary>
        public static WebApplication Build(string[] args)
        {
            var app = WebApplication.CreateBuilder(args).Build();
            var configurations = new ConcurrentDictionary<string, ConfigurationDTO>();
            var metadata = new ConcurrentDictionary<Guid, Metadata>();
            var operations = new ConcurrentQueue<DownloadRequestResult>();

            app.Use(async (context, next) =>
            {
                try
                {
                    if (string.IsNullOrEmpty(context.Request.Headers.Authorization))
                        throw new BadHttpRequestException("Authorization header is missing", 401);
                    await next();
                }
                catch (BadHttpRequestException e)
                {
                    context.Response.StatusCode = e.StatusCode;
                    await context.Response.WriteAsync(e.Message);
                }
            });

            DownloadRequestResult FindOperation(Guid operationID)
            {
                return operations.FirstOrDefault(o => o.ID == operationID)
                    ?? throw new BadHttpRequestException($"operation {operationID} not found", 404);
            }

            IEnumerable<Metadata> Covered(DownloadRequestResult operation)
            {
                return metadata.Values.Where(m =>
                    (operation.RequestType == nameof(RequestTypeEnum.Emitidos) ? m.RfcSender
                        : operation.RequestType == nameof(RequestTypeEnum.Recibidos) ? m.RfcReceiver : null) is string rfc
                    && rfc == operation.RFC && m.IssueDate >= operation.StartDate && m.IssueDate <= operation.EndDate);
            }

            void CheckCredentials(HttpRequest request, string rfc)
            {
                string Header(string name) => request.Headers[name].ToString();
                if (Header("X-PassPhrase") == "" || Header("X-TransportKey") == "")
                    throw new BadHttpRequestException("X-PassPhrase and X-TransportKey are required", 400);
                if (Header("X-Certificate") != "")
                {
                    if (Header("X-PrivateKey") == "")
                        throw new BadHttpRequestException("X-PrivateKey is required with X-Certificate", 400);
                    if (!int.TryParse(Header("X-Algorithm"), out int algorithm) || !Enum.IsDefined(typeof(AsymmetricEncryptionAlgorithm), algorithm))
                        throw new BadHttpRequestException("X-Algorithm is not a known algorithm", 400);
                }
                else if (Header("X-CertificateName") is string name && name != "")
                {
                    if (!configurations.ContainsKey(name))
                        throw new BadHttpRequestException($"certificate {name} not found", 404);
                }
                else if (!configurations.Values.Any(c => c.RFC == rfc))
                {
                    throw new BadHttpRequestException($"no certificate held for RFC {rfc}", 404);
                }
            }

            app.MapPost("api/MassiveDownload/Configuration", async (HttpRequest request) =>
            {
                var configuration = await ReadAsync<ConfigurationDTO>(request);
                if (string.IsNullOrEmpty(configuration.CertificateName))
                    throw new BadHttpRequestException("CertificateName is required", 400);
                configurations[configuration.CertificateName] = configuration;
                return Results.Ok();
            });
            app.MapGet("api/MassiveDownload/Configuration/{certificateName}", (string certificateName) =>
                configurations.TryGetValue(certificateName, out var configuration) ? Json(configuration)
                    : throw new BadHttpRequestException($"certificate {certificateName} not found", 404));
            app.MapDelete("api/MassiveDownload/Configuration/{certificateName}", (string certificateName) =>
                configurations.TryRemove(certificateName, out _) ? Results.Ok()
                    : throw new BadHttpRequestException($"certificate {certificateName} not found", 404));

            app.MapPost("api/MassiveDownload/Request", async (HttpRequest request) =>
            {
                var download = await ReadAsync<DownloadRequest>(request);
                CheckCredentials(request, download.RFC);
                var operation = new DownloadRequestResult
                {
                    ID = Guid.NewGuid(),
                    RFC = download.RFC,
                    RequestType = download.Type.ToString(),
                    CreateDate = DateTime.Now,
                    StartDate = download.StartDate.DateTime,
                    EndDate = download.EndDate.DateTime,
                    InstanceID = download.InstanceID ?? Guid.Empty,
                    Status = nameof(StatusEnum.Listo)
                };
                operation.NumberDocuments = Covered(operation).Count();
                operations.Enqueue(operation);
                return Json(new DownloadResponse { OperationID = operation.ID });
            });

            app.MapGet("api/MassiveDownload/GetDownloadRequest/{instanceID}", (Guid instanceID, int? offset, int? limit, string orderby, bool? asc) =>
            {
                var rows = operations.Where(o => o.InstanceID == instanceID);
                if (!string.IsNullOrEmpty(orderby))
                    rows = Sort(rows, new[] { new OrderParams(orderby, asc ?? true) });
                rows = rows.Skip(offset ?? 0);
                return Json(limit > 0 ? rows.Take(limit.Value) : rows);
            });

            app.MapPost("api/MassiveDownload/Metadata", async (HttpRequest request) =>
            {
                var query = await ReadAsync<OperationMetadataRequest>(request);
                var found = Covered(FindOperation(query.OperationID));
                if (!string.IsNullOrEmpty(query.FilterText))
                    found = found.Where(m => new[] { m.UUID.ToString(), m.RfcSender, m.RfcReceiver, m.NameSender, m.NameReceiver }
                        .Any(text => text != null && text.Contains(query.FilterText, StringComparison.OrdinalIgnoreCase)));
                var list = found.ToList();
                var paging = query.PagingParams ?? new PagingParams(list.Count, 1);
                return Json(new OperationMetadataResult
                {
                    PageNumber = paging.PageNumber,
                    PageSize = paging.PageSize,
                    Total = list.Count,
                    Result = Sort(list, paging.OrderParams).Skip((paging.PageNumber - 1) * paging.PageSize).Take(paging.PageSize).ToList()
                });
            });

            app.MapGet("api/MassiveDownload/GetAll/{operationID}", (Guid operationID, HttpRequest request) =>
            {
                var operation = FindOperation(operationID);
                CheckCredentials(request, operation.RFC);
                string root = $"{request.Scheme}://{request.Host}/api/MassiveDownload/Files/{operationID}";
                return Json(new GetAllResult
                {
                    MetadataURLs = new List<string> { $"{root}/metadata.txt" },
                    CfdiURLs = Covered(operation).Select(m => $"{root}/{m.UUID}.xml").ToList()
                });
            });

            app.MapPost("api/ISVDownload/SaveMetadata", async (HttpRequest request) =>
            {
                foreach (var record in await ReadAsync<List<Metadata>>(request))
                    metadata[record.UUID] = record;
                return Results.Ok();
            });
            app.MapPost("api/ISVDownload/GetByUUID", async (HttpRequest request) =>
            {
                var ids = (await ReadAsync<GetMetadataRequest>(request)).UUIDs ?? new List<Guid>();
                return Json(ids.Where(metadata.ContainsKey).Select(id => metadata[id]));
            });
            app.MapPost("api/ISVDownload/GetStatus", async (HttpRequest request) =>
            {
                var ids = (await ReadAsync<GetStatusRequest>(request)).RequestIDs ?? new List<Guid>();
                return Json(operations.Where(o => ids.Contains(o.ID)).Select(o => new GetStatusResult
                {
                    RequestID = o.ID,
                    Status = o.Status,
                    StatusID = (int)Enum.Parse<StatusEnum>(o.Status)
                }));
            });
            return app;
        }

        private static readonly JsonSerializerSettings ReadSettings = new JsonSerializerSettings { ContractResolver = new SchemaResolver() };

        private static async Task<T> ReadAsync<T>(HttpRequest request)
        {
            using var reader = new StreamReader(request.Body);
            return JsonConvert.DeserializeObject<T>(await reader.ReadToEndAsync(), ReadSettings);
        }

        /// <summary>
        /// OrderParams has no parameterless constructor: it is made empty and then filled.
        /// </summary>
        private sealed class SchemaResolver : DefaultContractResolver
        {
            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                var contract = base.CreateObjectContract(objectType);
                if (objectType == typeof(OrderParams))
                    contract.DefaultCreator = () => new OrderParams(null);
                return contract;
            }
        }

        private static IResult Json(object value)
        {
            return Results.Text(JsonConvert.SerializeObject(value), "application/json");
        }

        /// <summary>
        /// Sorts by each property named in turn; an unknown name is a bad request.
        /// </summary>
        private static IEnumerable<T> Sort<T>(IEnumerable<T> items, IEnumerable<OrderParams> order)
        {
            IOrderedEnumerable<T> sorted = null;
            foreach (var by in order ?? Enumerable.Empty<OrderParams>())
            {
                var property = typeof(T).GetProperty(by.Property ?? "", BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase)
                    ?? throw new BadHttpRequestException($"unknown property {by.Property}", 400);
                Func<T, object> key = item => property.GetValue(item);
                sorted = sorted == null
                    ? (by.Ascending ? items.OrderBy(key) : items.OrderByDescending(key))
                    : (by.Ascending ? sorted.ThenBy(key) : sorted.ThenByDescending(key));
            }
            return sorted ?? items;
        }
    }
}
