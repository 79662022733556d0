/*
 * evolution raises evolutionAnimationEnd with empty args when endAnimation is called and no
 * handler is attached skips it; EventFin wraps an integer event ID for handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using live2d;


public class EventFin : EventArgs
	{
		readonly int eventId = 0;

		public EventFin(int eventId){
			this.eventId = eventId;	
		}

		public int EventId {
			get { 
				return eventId;
			}
		}
	}

public class evolution : MonoBehaviour {

	public event EventHandler evolutionAnimationEnd;

	public void endAnimation(){
		if (evolutionAnimationEnd != null) {
			evolutionAnimationEnd (this, EventArgs.Empty);
		}
	}
}
