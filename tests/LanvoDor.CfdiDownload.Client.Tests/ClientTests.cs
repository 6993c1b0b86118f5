using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CfdiDownloadServer;
using LanvoDor.ApiUtils.Client.Exceptions;
using LanvoDor.CfdiDownload.Client;
using LanvoDor.CfdiDownload.Client.Schema;
using Microsoft.Extensions.Hosting;
using Xunit;

namespace LanvoDor.CfdiDownload.Client.Tests
{
    /// <summary>
    /// Every test builds its clients from the host of one stand-in server, started in-process on a
    /// free port, so each call goes through HttpClientCaller.
    /// </summary>
    public class ClientTests
    {
        private const string Token = "test-token";
        /// <summary>
        /// Static, so StartServer runs once for the class and every test instance talks to the same
        /// server and its in-memory data.
        /// </summary>
        private static readonly string Host = StartServer();
        private readonly MassiveDownloadClient _massive = new MassiveDownloadClient(Host, Token);
        private readonly ISVDownloadClient _isv = new ISVDownloadClient(Host, Token);
        /// <summary>
        /// xUnit makes a new instance per test, so each test gets its own 12-character uppercase
        /// RFC: the first 12 of the 32 hex digits of a new Guid.
        /// </summary>
        private readonly string _rfc = Guid.NewGuid().ToString("N").Substring(0, 12).ToUpperInvariant();
        private string CertificateName => "fiel-" + _rfc;

        private static string StartServer()
        {
            // Port 0 lets the system pick a free port; the Warning log level keeps routine request
            // logs out of the test output.
            var app = Server.Build(new[] { "--urls", "http://127.0.0.1:0", "--Logging:LogLevel:Default=Warning" });
            app.Start();
            // After Start, Urls holds the address actually bound, including the chosen port, which
            // the tests also use to predict the file URLs.
            return app.Urls.First();
        }

        /// <summary>
        /// January 2025, issued by this test's RFC; with no instance ID the operation is listed
        /// under Guid.Empty.
        /// </summary>
        private DownloadRequest Request(Guid? instanceID = null)
        {
            return new DownloadRequest
            {
                RFC = _rfc,
                Type = RequestTypeEnum.Emitidos,
                StartDate = new DateTimeOffset(2025, 1, 1, 0, 0, 0, TimeSpan.Zero),
                EndDate = new DateTimeOffset(2025, 1, 31, 0, 0, 0, TimeSpan.Zero),
                InstanceID = instanceID
            };
        }

        private async Task<List<Metadata>> SaveMetadataAsync(params string[] names)
        {
            // Record i is dated 10 + i January, so the first three names give the 10th, 11th and
            // 12th, all inside Request's range; a 23rd name would ask for day 32 and throw.
            var records = names.Select((name, i) => new Metadata
            {
                UUID = Guid.NewGuid(),
                RfcSender = _rfc,
                NameReceiver = name,
                IssueDate = new DateTime(2025, 1, 10 + i)
            }).ToList();
            await _isv.SaveMetadataAsync(records);
            return records;
        }

        private Task SaveCertificateAsync()
        {
            return _massive.SaveConfigurationAsync(_rfc, CertificateName, new FIELMetadataDTO());
        }

        private async Task<Guid> RequestByNameAsync()
        {
            await SaveCertificateAsync();
            // Names the certificate saved just before, so the request does not fail for lack of a
            // certificate.
            return await _massive.RequestDownloadAsync(CertificateName, "cGFzcw==", "a2V5", Request());
        }

        [Fact]
        public async Task RequestDownloadWithCertificateMaterial()
        {
            // Sends certificate, key, passphrase and transport key as strings, then as bytes, each
            // with a different algorithm; both requests must succeed without a saved certificate.
            Guid fromStrings = await _massive.RequestDownloadAsync("Y2Vy", "a2V5", "cGFzcw==", "dGs=", AsymmetricEncryptionAlgorithm.RSA_OAEP_256, Request());
            Guid fromBytes = await _massive.RequestDownloadAsync(new byte[] { 1 }, new byte[] { 2 }, new byte[] { 3 }, new byte[] { 4 }, AsymmetricEncryptionAlgorithm.RSA1_5, Request());

            var statuses = await _isv.GetStatusAsync(new List<Guid> { fromStrings, fromBytes });
            // The statuses must come back in the order the operations were requested.
            Assert.Equal(new[] { fromStrings, fromBytes }, statuses.Select(s => s.RequestID));
        }

        [Fact]
        public async Task RequestDownloadForRfcWhoseCertificateIsHeld()
        {
            // The fresh RFC has no saved certificate yet, so a request without certificate
            // material or name is refused with 404; after SaveCertificateAsync the same kind of
            // request succeeds.
            var missing = await Assert.ThrowsAsync<ApiCallException>(() => _massive.RequestDownloadAsync("cGFzcw==", "a2V5", Request()));
            Assert.Equal(404, missing.StatusCode);

            await SaveCertificateAsync();
            Guid operationID = await _massive.RequestDownloadAsync(new byte[] { 1 }, new byte[] { 2 }, Request());

            Assert.NotEqual(Guid.Empty, operationID);
        }

        [Fact]
        public async Task RequestDownloadNamingSavedCertificate()
        {
            await SaveMetadataAsync("A", "B");
            Guid operationID = await RequestByNameAsync();

            // Requests made without an instance ID are all listed under Guid.Empty, including
            // other tests' requests, so the row is picked out by its ID.
            var rows = await _massive.GetDownloadRequestAsync(Guid.Empty);
            var row = rows.Single(r => r.ID == operationID);
            Assert.Equal(_rfc, row.RFC);
            Assert.Equal("Emitidos", row.RequestType);
            // Both saved records are issued by this RFC within January 2025, so the operation
            // counts 2 documents.
            Assert.Equal(2, row.NumberDocuments);
        }

        [Fact]
        public async Task SaveReadAndDeleteConfiguration()
        {
            var fiel = new FIELMetadataDTO("fiel.cer", "fiel.key", new DateTime(2029, 5, 1));
            // The false passed here comes back as AutomaticDownloadEnabled below.
            await _massive.SaveConfigurationAsync(_rfc, "config-" + _rfc, false, fiel);

            var saved = await _massive.GetConfigurationAsync("config-" + _rfc);
            Assert.Equal(_rfc, saved.RFC);
            Assert.False(saved.AutomaticDownloadEnabled);
            Assert.Equal("fiel.key", saved.FielMetadata.PrivateKeyFileName);

            await _massive.DeleteConfigurationAsync("config-" + _rfc);
            var gone = await Assert.ThrowsAsync<ApiCallException>(() => _massive.GetConfigurationAsync("config-" + _rfc));
            Assert.Equal(404, gone.StatusCode);
            // The exception's Message is the raw response body, so the server's error text is
            // compared word for word.
            Assert.Equal($"certificate config-{_rfc} not found", gone.Message);
        }

        [Fact]
        public async Task ListDownloadRequestsOfInstance()
        {
            await SaveCertificateAsync();
            Guid instanceID = Guid.NewGuid();
            var made = new List<Guid>();
            for (int i = 0; i < 3; i++)
                made.Add(await _massive.RequestDownloadAsync(CertificateName, "cGFzcw==", "a2V5", Request(instanceID)));

            var all = await _massive.GetDownloadRequestAsync(instanceID);
            // Asks for one row after skipping one, ordered by ID descending: of three IDs sorted
            // high to low, only the middle one.
            var page = await _massive.GetDownloadRequestAsync(instanceID, 1, 1, "ID", false);

            // Without ordering, rows come back in the order they were created.
            Assert.Equal(made, all.Select(r => r.ID));
            Assert.Equal(made.OrderByDescending(id => id).Skip(1).Take(1), page.Select(r => r.ID));
        }

        [Fact]
        public async Task ReadOperationMetadataWithFilterAndPaging()
        {
            var saved = await SaveMetadataAsync("Ana Gómez", "Luis Pérez", "ana ruiz");
            Guid operationID = await RequestByNameAsync();

            // With no paging given, all three saved records come back in one page.
            var all = await _massive.GetMetadata(operationID, null);
            // "ANA" matches case-insensitively "Ana Gómez" (10 January) and "ana ruiz" (12
            // January), so Total is 2. Sorted by IssueDate descending with a page of one, the page
            // holds "ana ruiz", which is saved[2].
            var page = await _massive.GetMetadata(operationID, "ANA", new PagingParams(1, 1, new List<OrderParams> { new OrderParams("IssueDate", false) }));

            Assert.Equal(3, all.Total);
            Assert.Equal(2, page.Total);
            Assert.Equal(saved[2].UUID, page.Result.Single().UUID);
        }

        [Fact]
        public async Task GetAllUrlsOfOperation()
        {
            var saved = await SaveMetadataAsync("A", "B");
            Guid operationID = await RequestByNameAsync();

            var urls = await _massive.GetAllAsync(CertificateName, "cGFzcw==", "a2V5", operationID);

            Assert.Single(urls.MetadataURLs);
            // Both lists are sorted before comparing, so the check does not depend on the order of
            // the returned URLs.
            Assert.Equal(saved.Select(m => $"{Host}/api/MassiveDownload/Files/{operationID}/{m.UUID}.xml").OrderBy(url => url), urls.CfdiURLs.OrderBy(url => url));
        }

        [Fact]
        public async Task SaveMetadataAndReadByUuid()
        {
            var saved = await SaveMetadataAsync("A", "B");

            // The random second UUID was never saved, so only saved[1] comes back.
            var read = await _isv.GetMetadataAsync(new List<Guid> { saved[1].UUID, Guid.NewGuid() });

            Assert.Equal("B", read.Single().NameReceiver);
            Assert.Equal(saved[1].IssueDate, read[0].IssueDate);
        }

        [Fact]
        public async Task ReadStatusOfRequestedOperations()
        {
            Guid operationID = await RequestByNameAsync();

            // The random ID matches no operation and yields no status, so Single finds only the
            // requested one.
            var status = (await _isv.GetStatusAsync(new List<Guid> { operationID, Guid.NewGuid() })).Single();

            Assert.Equal(operationID, status.RequestID);
            Assert.Equal("Listo", status.Status);
            Assert.Equal((int)StatusEnum.Listo, status.StatusID);
        }

        [Fact]
        public async Task TokenFromConstructorOrCall()
        {
            var anonymous = new ISVDownloadClient(Host);

            // This client has no token, so the call goes without an Authorization header and is
            // refused with 401.
            var refused = await Assert.ThrowsAsync<ApiCallException>(() => anonymous.GetStatusAsync(new List<Guid>()));
            Assert.Equal(401, refused.StatusCode);
            // The same call succeeds when the token is passed per call, and an empty ID list gives
            // an empty result.
            Assert.Empty(await anonymous.GetStatusAsync(new List<Guid>(), Token));
        }
    }
}
