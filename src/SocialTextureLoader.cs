/*
 * Downloads picture URLs into SocialTextureCacheManager from a queue, with at most
 * MAX_CONCURRENT_REQUESTS WWW requests in flight and at least requestDelay seconds between starts.
 * Each Update first retires finished or failed requests and then may start one new request. Failed
 * URLs go back to the queue and raise the delay. Events fire when the pending set goes from empty
 * to busy and back to empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class SocialTextureLoader : MonoBehaviour
{
	public class TextureRequest
	{
		public string url;
		public WWW request;
		
		public TextureRequest (string url)
		{
			this.url = url;
			this.request = null;
		}
	} // TextureRequest
	
	public static int MAX_CONCURRENT_REQUESTS = 2;
	
	public delegate void OnRequestsStarted();
	public event OnRequestsStarted OnRequestsStartedEvent;
	
	public delegate void OnRequestsFinished();
	public event OnRequestsFinished OnRequestsFinishedEvent;
	
	// delay between individual requests
	private float requestDelay = 0.05f;
	private float timeCounter = 0.0f;

	// ------------------------------------------------------------------------
	
	private Queue<TextureRequest> requestQueue = new Queue<TextureRequest>();
	
	private List<TextureRequest> pendingRequests = new List<TextureRequest>();

	// ------------------------------------------------------------------------
	
	public void AddRequest (string url)
	{
		// Cached URLs and null or empty URLs are ignored, but the same URL can still be queued
		// more than once.
		if (SocialTextureCacheManager.ContainsTexture(url))
			return;
		
		if (!string.IsNullOrEmpty(url))
		{
			requestQueue.Enqueue(new TextureRequest(url));
		}
	} // AddRequest (string url)
	
	public void ClearRequestQueue()
	{
		requestQueue.Clear();
	}

	// ------------------------------------------------------------------------

	public void Update()
	{
		UpdatePendingRequests();
		StartNewRequests();
	} // Update()
	
	// ------------------------------------------------------------------------
	
	private void UpdatePendingRequests()
	{
		if (pendingRequests.Count == 0)
			return;
		
		List<TextureRequest> finishedRequests = new List<TextureRequest>();
		// Retired requests are collected first and removed after the loop, because the list cannot
		// change while it is being enumerated.
		foreach(TextureRequest request in pendingRequests)
		{
			// request complete
			if (request.request != null && string.IsNullOrEmpty(request.request.error) && request.request.isDone)
			{
				// texture was loaded from WWW request and now entered cache
				SocialTextureCacheManager.CacheTexture(request.url, request.request);

				finishedRequests.Add(request);
			}
			// some error shows up, reschedule the request and wait for availabilty
			else if (!string.IsNullOrEmpty(request.request.error))
			{
				// add more delay and let it try another time
				requestDelay = Mathf.Min(60.0f, requestDelay + 0.1f);
				// Each failure adds 0.1 s, up to 60 s, and the delay is never lowered, so after
				// three failures new requests start at least 0.35 s apart.
				finishedRequests.Add(request);
				AddRequest(request.url);
			}
		}
	
		if (finishedRequests.Count > 0)
		{
			foreach(TextureRequest request in finishedRequests)
			{
				pendingRequests.Remove(request);
			}
			
			if (OnRequestsFinishedEvent != null && pendingRequests.Count == 0)
			{
				OnRequestsFinishedEvent();
			}
		}
	} // UpdatePendingRequests()
	
	private void StartNewRequests()
	{
		timeCounter += Time.deltaTime;
		// timeCounter keeps growing while the queue is empty or the slots are full, so the next
		// request can start as soon as a slot frees.
		if (timeCounter > requestDelay && requestQueue.Count > 0 && pendingRequests.Count < MAX_CONCURRENT_REQUESTS)
		{
			timeCounter = 0.0f;
			TextureRequest req = requestQueue.Dequeue();
			req.request = new WWW(req.url);
			pendingRequests.Add(req);
			
			if (OnRequestsStartedEvent != null && pendingRequests.Count == 1)
				OnRequestsStartedEvent();
		}
	} // StartNewRequests()
} // SocialTextureLoader
