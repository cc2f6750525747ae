// Replacement for UniRx: ObservableWWW, real HTTP requests whose result (or error) is delivered on the frame loop.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace UniRx
{
    public static class ObservableWWW
    {
        private static readonly HttpClient client = new HttpClient();

        // The response body as text; a failed request or a non-success status is delivered as an error.
        public static global::IObservable<string> Get(string url, Dictionary<string, string> headers = null, IProgress<float> progress = null)
        {
            return Observable.Create<string>(o =>
            {
                var cancel = new CancellationTokenSource();
                Task<string> task = Fetch(url, headers, cancel.Token);
                var step = FrameScheduler.Add(() =>
                {
                    if (!task.IsCompleted) return true;
                    progress?.Report(1f);
                    // A failure arrives as the request's own exception, not UniRx's
                    // WWWErrorException. Progress is reported once, as 1 on completion, not while
                    // the download runs.
                    if (task.IsCompletedSuccessfully) { o.OnNext(task.Result); o.OnCompleted(); }
                    else o.OnError(task.Exception?.GetBaseException() ?? new OperationCanceledException(url));
                    return false;
                });
                return new ActionDisposable(() => { step.Dispose(); cancel.Cancel(); });
            });
        }

        // The engine's WWW once it is done; a download that reports an error is delivered as an error.
        public static global::IObservable<WWW> GetWWW(string url, Dictionary<string, string> headers = null, IProgress<float> progress = null)
        {
            return Observable.Create<WWW>(o =>
            {
                var www = new WWW(url);
                return FrameScheduler.Add(() =>
                {
                    if (!www.isDone) return true;
                    progress?.Report(1f);
                    if (string.IsNullOrEmpty(www.error)) { o.OnNext(www); o.OnCompleted(); }
                    else o.OnError(new Exception(www.error + " (" + url + ")"));
                    return false;
                });
            });
        }

        private static async Task<string> Fetch(string url, Dictionary<string, string> headers, CancellationToken token)
        {
            using (var request = new HttpRequestMessage(HttpMethod.Get, url))
            {
                if (headers != null) foreach (var h in headers) request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                using (var response = await client.SendAsync(request, token).ConfigureAwait(false))
                {
                    string body = await response.Content.ReadAsStringAsync(token).ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode) throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase + " " + url);
                    return body;
                }
            }
        }
    }
}
