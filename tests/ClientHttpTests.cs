using System.IO.Pipelines;
using System.Net;
using NordaDor.Client;

namespace NordaDor.Tests;

/// <summary>
/// The HTTP helpers of F4P4Client against a handler of the test's own.
/// </summary>
public class ClientHttpTests
{
    private class Handler(Func<HttpRequestMessage, Task<HttpResponseMessage>> answer) : HttpMessageHandler
    {
        public int Calls { get; private set; }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            Calls++;
            return answer(request);
        }
    }

    private class Reports : IProgress<FileTransferProgressInfo>
    {
        public List<FileTransferProgressInfo> All { get; } = new();
        public void Report(FileTransferProgressInfo value) => All.Add(value);
    }

    private static readonly byte[] Bytes = Enumerable.Range(0, 20000).Select(i => (byte)i).ToArray();

    [Fact]
    public async Task UploadSendsTheWholeStreamWithHeadersAndReportsProgress()
    {
        HttpRequestMessage sent = null;
        byte[] body = null;
        var client = new HttpClient(new Handler(async request =>
        {
            sent = request;
            body = await request.Content!.ReadAsByteArrayAsync();
            return new HttpResponseMessage(HttpStatusCode.OK);
        }));
        var progress = new Reports();

        await F4P4Client.UploadStreamAsync(client, new MemoryStream(Bytes), "http://test/assets/1/2", "image/png",
            new Dictionary<string, string> { ["X-Asset"] = "2" }, progress: progress);

        Assert.Equal(Bytes, body);
        Assert.Equal("image/png", sent.Content!.Headers.ContentType!.MediaType);
        Assert.Equal(Bytes.Length, sent.Content.Headers.ContentLength);
        Assert.Equal("2", sent.Headers.GetValues("X-Asset").Single());
        Assert.True(progress.All.Count > 2);
        Assert.All(progress.All.SkipLast(1), p => Assert.Equal(FileTransferStatus.Pending, p.Status));
        var last = progress.All.Last();
        Assert.Equal(FileTransferStatus.Completed, last.Status);
        Assert.Equal(Bytes.Length, last.BytesTransferred);
        Assert.Equal(Bytes.Length, last.TotalBytes);
    }

    [Fact]
    public async Task UploadRefusesUnreadableAndSkipsLengthOfUnseekableStreamsAndFailsOnErrorStatus()
    {
        long? length = 0;
        var status = HttpStatusCode.OK;
        var handler = new Handler(async request =>
        {
            length = request.Content!.Headers.ContentLength;
            await request.Content.ReadAsByteArrayAsync();
            return new HttpResponseMessage(status);
        });
        var client = new HttpClient(handler);
        var unreadable = new MemoryStream();
        unreadable.Dispose();

        await Assert.ThrowsAsync<InvalidOperationException>(() => F4P4Client.UploadStreamAsync(client, unreadable, "http://test/a"));
        Assert.Equal(0, handler.Calls);

        var unseekable = PipeReader.Create(new System.Buffers.ReadOnlySequence<byte>(Bytes)).AsStream();
        await F4P4Client.UploadStreamAsync(client, unseekable, "http://test/a");
        Assert.Null(length);

        status = HttpStatusCode.InternalServerError;
        await Assert.ThrowsAsync<HttpRequestException>(() => F4P4Client.UploadStreamAsync(client, new MemoryStream(Bytes), "http://test/a"));
    }

    [Fact]
    public async Task DownloadStreamsTheBodyAndFailsOnErrorStatus()
    {
        var client = new HttpClient(new Handler(request => Task.FromResult(
            request.RequestUri!.AbsolutePath == "/thumb"
                ? new HttpResponseMessage(HttpStatusCode.OK) { Content = new ByteArrayContent(Bytes) }
                : new HttpResponseMessage(HttpStatusCode.NotFound))));

        using var stream = await F4P4Client.DownloadThumbnailStreamAsync(client, "http://test/thumb");
        var read = new MemoryStream();
        await stream.CopyToAsync(read);
        Assert.Equal(Bytes, read.ToArray());

        await Assert.ThrowsAsync<HttpRequestException>(() => F4P4Client.DownloadThumbnailStreamAsync(client, "http://test/missing"));
    }
}
