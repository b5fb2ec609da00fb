// Stands in for the Unity engine: WWW, a web request that completes inside its constructor.
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;

namespace UnityEngine;

/// <summary>GET, or POST of application/json when given a body; file:// reads the file.</summary>
public class WWW
{
	private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

	public WWW(string url, byte[] postData = null)
	{
		this.url = url;
		bytes = new byte[0];
		try
		{
			if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				bytes = File.ReadAllBytes(new Uri(url).LocalPath);
				return;
			}
			HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (postData != null) request.Content = new ByteArrayContent(postData);
			if (postData != null) request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
			using (HttpResponseMessage response = client.Send(request))
			{
				MemoryStream body = new MemoryStream();
				response.Content.ReadAsStream().CopyTo(body);
				bytes = body.ToArray();
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
		}
		catch (Exception e)
		{
			error = e.Message;
		}
	}

	public string url { get; private set; }

	public byte[] bytes { get; private set; }

	/// <summary>Null on success; else the status ("404 Not Found") or the failure's message.</summary>
	public string error { get; private set; }

	public bool isDone { get { return true; } }

	public float progress { get { return 1f; } }

	public string text { get { return new StreamReader(new MemoryStream(bytes), true).ReadToEnd(); } }

	public AssetBundle assetBundle
	{
		get { return error != null ? null : new AssetBundle(Path.GetFileNameWithoutExtension(new Uri(url).LocalPath), bytes); }
	}
}
