/*
 * Tracks a staged progress state for an update popup from AMEvents callbacks. Status events set
 * the bar speed and stages 0–2, the end event sets stage 3 and arms a countdown, and OnUpdate,
 * called each frame, moves to stage 4 when the countdown runs out.
 */
using System;
using UnityEngine;

using AMEvents;

public static class MFakeUpdateWrap {
	private static float 	 timer;
	private static float 	_barSpeed 				= 1.0f;
	private static float 	_delayTimer 			= 2.0f;
	private static int 		_stage 					= 0;
	public static bool 		ListenerReady 			= false;
	
	private static bool 	delayBeforeHide 		= false;
	private static string[] states 					= {"check", "download", "install"};
	
	public static float barSpeed 		{get{return _barSpeed;}}
	public static float delayTimer 		{get{return _delayTimer;}}
	public static int stage 			{get{return _stage;}}

//~ 0- Check Update
//~ 1- Download update
//~ 2- Install Update
//~ 3- Hide Finish
//~ 4- Destroy		
	
	private static void statusChanging(string name, float speed) {
		// An unmatched name still changes the speed but leaves the stage as it was.
		_barSpeed = speed;
		
		if(name.Equals(states[0])) {
			_stage = 0;
			return;
		}
		
		if(name.Equals(states[1])) {
			_stage = 1;
			return;
		}
			
		if(name.Equals(states[2])) {
			_stage = 2;
			return;
		}
	}
	
	private static void endShowStatus() {
		_stage = 3;
		// The default of 2 gives timer 3; OnUpdate sets stage 4 once a frame would take it below
		// 1, about two seconds later.
		timer = delayTimer+1;
		delayBeforeHide = true;
	}
	
	public static void Initialisation() {
		string[] array = {string.Empty};
		Initialisation(array);
	}
	
	public static void Initialisation(string[] initStates) {
		
		_stage = 0;
		
		ListenerReady = AMEvents.AMEvents.isShowStartPopup();
		
		// Without the start popup no handlers are subscribed and stage stays -1.
		if(!ListenerReady) {
			_stage = -1;
			return;
		}
		
		if(!initStates[0].Equals(string.Empty)) {
			states = initStates;
		}
		
		AMEvents.AMEvents.ChangeStatus += statusChanging;
		AMEvents.AMEvents.EndShowStatus += endShowStatus;
		
		AMEvents.AMEvents.SetStatus(states, true);		
	}
	
	public static void OnUpdate() {

		if(delayBeforeHide) {			
			
			if(timer - Time.deltaTime < 1.0f) {
				_stage = 4;
				delayBeforeHide = false;
			} else 
				timer -= Time.deltaTime;
		}
		
    } 		
}
