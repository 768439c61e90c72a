/*
 * Fetches the daily offer in two steps: first a token through CmdGetToken, then the offer through
 * CmdGetOfferDO or CmdGetOfferByDateDO. It reports a parsed DailyOfferInfo to a callback. As a
 * MonoBehaviour singleton kept across scene loads, it drives the active command by calling that
 * command's Update from its own Update, according to curCmd. nextCmd records which offer query to
 * run once the token arrives.
 */
using System;
using UnityEngine;

public delegate void DailyOfferBackEndRes(bool res, DailyOfferInfo doi);

public class DailyOffer : MonoBehaviour {
	//! A static singleton
	public static DailyOffer Instance;

	/// <summary>
	/// Selects which command's Update is pumped each frame.
	/// </summary>
	private enum CurCmd {
		NONE,
		GET_TOKEN,
		GET_OFFER,
		GET_OFFER_BY_DATE,
	}

	private enum NextCmd {
		GET_OFFER,
		GET_OFFER_BY_DATE,
	}

	private CurCmd curCmd;
	private NextCmd nextCmd;
	private string token;
	private DateTime queryDate;

	private DailyOfferBackEndRes cb;

	void Awake() {
		Instance = this;
		DontDestroyOnLoad(this);
	}

	// Use this for initialization
	void Start () {
		curCmd = CurCmd.NONE;
	}
	
	// Update is called once per frame
	void Update () {
		switch (curCmd) {
		case CurCmd.GET_TOKEN:
			CmdGetToken.Update();
			break;
			
		case CurCmd.GET_OFFER:
			CmdGetOfferDO.Update();
			break;
		
		case CurCmd.GET_OFFER_BY_DATE:
			CmdGetOfferByDateDO.Update();
			break;
		}
	}
	
	private void getToken() {
		
		if (!CmdGetToken.IsWaiting()) {
			curCmd = CurCmd.GET_TOKEN;
			CmdGetToken.GetToken(getTokenRes);
		} else {
			// Retries once per second until CmdGetToken is free, so a request made while a token
			// fetch is running is deferred rather than dropped.
			Invoke("getToken", 1.0f);
		}
	}

	public void GetOffer(DailyOfferBackEndRes ber) {
		// Only one callback is kept, so a second request made before the first finishes takes over
		// its result.
		cb = ber;
		
		nextCmd = NextCmd.GET_OFFER;
		getToken();
	}

	public bool CanQueryOffer() {
		return !CmdGetToken.IsWaiting();
	}

	public void GetOfferByDate(DateTime date, DailyOfferBackEndRes ber) {
		cb = ber;
		
		nextCmd = NextCmd.GET_OFFER_BY_DATE;
		queryDate = date;
		getToken();
	}

	private void getTokenRes(bool res, string str) {
		
		// Reset first so that, on failure, no command is pumped any more.
		curCmd = CurCmd.NONE;
		if (res) {
			token = str;
			
			if (nextCmd == NextCmd.GET_OFFER) {
				curCmd = CurCmd.GET_OFFER;
				CmdGetOfferDO.GetOffer(token, onGetOfferRes);
			} else if (nextCmd == NextCmd.GET_OFFER_BY_DATE) {
				curCmd = CurCmd.GET_OFFER_BY_DATE;
				CmdGetOfferByDateDO.GetOfferByDate(token, queryDate, onGetOfferRes);
			}
		} else {
			
			if (cb != null) {
				cb(false, new DailyOfferInfo());
			}
		}
	}
	
	private void onGetOfferRes(bool res, string str) {
		// DailyOfferInfo parsing can throw on malformed text; the catch turns that into a failed
		// result with a default DailyOfferInfo.
		try {
			if (res) {
				DailyOfferInfo doi = new DailyOfferInfo(str);
	
				if (cb != null) {
					cb(true, doi);
				}
			} else {
				if (cb != null) {
					cb(false, new DailyOfferInfo());
				}
			}
		} catch {
			if (cb != null) {
				cb(false, new DailyOfferInfo());
			}
		}
	}
	
}
