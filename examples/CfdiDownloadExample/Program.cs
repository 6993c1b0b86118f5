/*
 * Runs the download flow once against the host and token given as the first two arguments. It
 * saves a certificate configuration and two metadata records, then requests a download of what the
 * RFC issued in 2026. It then prints that operation's status, its first page of metadata and its
 * file URLs. The request names the configuration saved first, and every later read needs the
 * operation ID the request returns, so the steps must run in this order.
 */
using System;
using System.Collections.Generic;
using LanvoDor.CfdiDownload.Client;
using LanvoDor.CfdiDownload.Client.Schema;

// Usage: dotnet run --project examples/CfdiDownloadExample -- <host> <token>
string host = args[0], token = args[1], rfc = "AAA010101AAA";
// Both clients get the same host and token, so every call below carries that token without passing
// it again.
var massive = new MassiveDownloadClient(host, token);
var isv = new ISVDownloadClient(host, token);

// The certificate name saved here is the one RequestDownloadAsync and GetAllAsync name below;
// without this step they would refer to a certificate that does not exist.
await massive.SaveConfigurationAsync(rfc, "example-fiel", new FIELMetadataDTO("fiel.cer", "fiel.key", new DateTime(2028, 1, 1)));
await isv.SaveMetadataAsync(new List<Metadata>
{
    new Metadata { UUID = Guid.NewGuid(), RfcSender = rfc, RfcReceiver = "BBB010101BBB", NameReceiver = "Cliente Uno", IssueDate = new DateTime(2026, 3, 10), Amount = 1160m },
    new Metadata { UUID = Guid.NewGuid(), RfcSender = rfc, RfcReceiver = "CCC010101CCC", NameReceiver = "Cliente Dos", IssueDate = new DateTime(2026, 5, 20), Amount = 580.50m }
});
// The range runs from 1 January to 31 December 2026 in UTC, so both sample issue dates, 10 March
// and 20 May 2026, fall inside it.
var request = new DownloadRequest { RFC = rfc, Type = RequestTypeEnum.Emitidos, StartDate = new DateTimeOffset(2026, 1, 1, 0, 0, 0, TimeSpan.Zero), EndDate = new DateTimeOffset(2026, 12, 31, 0, 0, 0, TimeSpan.Zero) };
Guid operationID = await massive.RequestDownloadAsync("example-fiel", "cGFzcw==", "a2V5", request);
Console.WriteLine($"Operation: {operationID}");

// The status call takes a list of operation IDs, here only the one just returned.
foreach (var status in await isv.GetStatusAsync(new List<Guid> { operationID }))
    Console.WriteLine($"Status: {status.Status} ({status.StatusID})");

var page = await massive.GetMetadata(operationID, null, new PagingParams(10, 1));
Console.WriteLine($"Metadata: {page.Total} in all, page {page.PageNumber}");
foreach (var metadata in page.Result)
    Console.WriteLine($"  {metadata.UUID} {metadata.IssueDate:yyyy-MM-dd} {metadata.RfcReceiver} {metadata.NameReceiver} {metadata.Amount}");

var urls = await massive.GetAllAsync("example-fiel", "cGFzcw==", "a2V5", operationID);
foreach (var url in urls.MetadataURLs)
    Console.WriteLine($"Metadata URL: {url}");
foreach (var url in urls.CfdiURLs)
    Console.WriteLine($"CFDI URL: {url}");
