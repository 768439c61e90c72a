/*
 * Connects to Tapjoy when the singleton is created and relays the plugin's results. Initialize
 * subscribes private handlers to the plugin's static events and only then requests the connection.
 * Destroy removes the same handlers. The public methods forward a request to the plugin, and its
 * answer arrives later through a handler that re-raises it on this class's static events.
 * IsConnected follows the most recent connect answer.
 */
using System;
using UnityEngine;

/// <summary>
/// The game's access to Tapjoy: it connects on creation and passes the SDK's answers on through its
/// own static events, so callers need not know the SDK.
/// </summary>
public class SolnoLioTapJoy : MonoBehaviorSingletonCreate<SolnoLioTapJoy>
{
	private const string AppId = "YOUR_TAPJOY_APP_ID";
	private const string SecretKey = "YOUR_TAPJOY_SECRET_KEY";

	public static event Action getFullScreenAdSucceeded;
	public static event Action getFullScreenAdFailed;
	public static event Action<int> getTapPointsSucceeded;
	public static event Action getTapPointsFailed;
	public static event Action<int> spendTapPointsSucceeded;
	public static event Action spendTapPointsFailed;

	/// <summary>
	/// False until a connect succeeds; a later connect failure sets it back to false.
	/// </summary>
	private bool isConnected;
	public bool IsConnected { get { return isConnected; } }

	protected override void Initialize()
	{
		// Keeps the object across scene loads, so the subscriptions and the connection state last
		// for the session.
		DontDestroyOnLoad(this);

		// The handlers are attached before RequestTapjoyConnect so that a connect answer raised in
		// response to that call is received.
		TapjoyPlugin.connectCallSucceeded += OnConnectSucceeded;
		TapjoyPlugin.connectCallFailed += OnConnectFailed;
		TapjoyPlugin.getFullScreenAdSucceeded += OnGetFullScreenAdSucceeded;
		TapjoyPlugin.getFullScreenAdFailed += OnGetFullScreenAdFailed;
		TapjoyPlugin.getTapPointsSucceeded += OnGetTapPointsSucceeded;
		TapjoyPlugin.getTapPointsFailed += OnGetTapPointsFailed;
		TapjoyPlugin.spendTapPointsSucceeded += OnSpendTapPointsSucceeded;
		TapjoyPlugin.spendTapPointsFailed += OnSpendTapPointsFailed;

		TapjoyPlugin.RequestTapjoyConnect(AppId, SecretKey);
	}

	/// <summary>
	/// Removes exactly the handlers added in Initialize. The plugin's events are static, so
	/// otherwise they would keep calling into this destroyed instance.
	/// </summary>
	protected override void Destroy()
	{
		TapjoyPlugin.connectCallSucceeded -= OnConnectSucceeded;
		TapjoyPlugin.connectCallFailed -= OnConnectFailed;
		TapjoyPlugin.getFullScreenAdSucceeded -= OnGetFullScreenAdSucceeded;
		TapjoyPlugin.getFullScreenAdFailed -= OnGetFullScreenAdFailed;
		TapjoyPlugin.getTapPointsSucceeded -= OnGetTapPointsSucceeded;
		TapjoyPlugin.getTapPointsFailed -= OnGetTapPointsFailed;
		TapjoyPlugin.spendTapPointsSucceeded -= OnSpendTapPointsSucceeded;
		TapjoyPlugin.spendTapPointsFailed -= OnSpendTapPointsFailed;
	}

	public void GetFullScreenAd()
	{
		TapjoyPlugin.GetFullScreenAd();
	}

	public void GetTapPoints()
	{
		TapjoyPlugin.GetTapPoints();
	}

	/// <summary>
	/// The outcome arrives asynchronously: spendTapPointsSucceeded with the points value the plugin
	/// reports, or spendTapPointsFailed.
	/// </summary>
	public void SpendTapPoints(int points)
	{
		TapjoyPlugin.SpendTapPoints(points);
	}

	public void ActionComplete(string actionId)
	{
		TapjoyPlugin.ActionComplete(actionId);
	}

	private void OnConnectSucceeded()
	{
		isConnected = true;
	}

	private void OnConnectFailed()
	{
		isConnected = false;
	}

	private void OnGetFullScreenAdSucceeded()
	{
		// Each relay checks for subscribers first, because raising an event with none attached
		// throws NullReferenceException.
		if (getFullScreenAdSucceeded != null) getFullScreenAdSucceeded();
	}

	private void OnGetFullScreenAdFailed()
	{
		if (getFullScreenAdFailed != null) getFullScreenAdFailed();
	}

	private void OnGetTapPointsSucceeded(int points)
	{
		if (getTapPointsSucceeded != null) getTapPointsSucceeded(points);
	}

	private void OnGetTapPointsFailed()
	{
		if (getTapPointsFailed != null) getTapPointsFailed();
	}

	private void OnSpendTapPointsSucceeded(int points)
	{
		if (spendTapPointsSucceeded != null) spendTapPointsSucceeded(points);
	}

	private void OnSpendTapPointsFailed()
	{
		if (spendTapPointsFailed != null) spendTapPointsFailed();
	}
}
