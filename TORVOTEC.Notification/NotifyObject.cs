/*
 * Defines the notification types and states and the base class for notification outputs. Its State
 * setter stores the value and raises StateChange, which LED and Vibrator rely on by calling
 * base.State at the end of their own setters. Dispose turns off all three hardware outputs.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace TORVOTEC.Notification
{
	public enum NotifyType
	{
		LED,
		BEEPER,
		VIBRATOR,
		UNKNOWN
	} 

	public enum NotifyState
	{
		OFF,
		ON,
		CYCLE,
		UNKNOWN
	}

	public class NotifyObject
	{
		/// <summary>
		/// Every index maps straight to a hardware output: 0 green LED, 1 red LED, 2 vibrator;
		/// the state goes out as its number, 0 off, 1 on, 2 cycle.
		/// </summary>
		[DllImport("ntfyapi32.dll")]
		static extern int NOTIFY_SetState(int dwIndex, NotifyState dwState);


		private EventHandler StateChangeHandler;
    
		public event EventHandler StateChange
		{
			// Synchronized accessors lock on the instance, so handlers added and removed from
			// different threads are not lost.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add		{StateChangeHandler+=value;}
			[MethodImpl(MethodImplOptions.Synchronized)]	
			remove	{StateChangeHandler-=value;}
		}

		private string MyName;
		public virtual string Name
		{
			get
			{
				return MyName;
			}
			set
			{
				MyName = value;
			}
		}

		private Version PrvNotifyVersion;
		public virtual Version Version
		{
			get
			{				
				// A new Version is made and stored on every read, so two reads give different
				// instances.
				PrvNotifyVersion = new Version();
				return PrvNotifyVersion;
			}
		}
		private NotifyState MyState;
		public virtual NotifyState State
		{
			get
			{
				return MyState;
			}
			set
			{
				MyState = value;
				if (StateChangeHandler != null)
					StateChangeHandler(this, EventArgs.Empty);
			}
		}
		private NotifyType MyType;
		public virtual NotifyType Type
		{
			get
			{
				return MyType;
			}
			set
			{
				MyType = value;
			}
		}
		public int Dispose()
		{
			NOTIFY_SetState(0,NotifyState.OFF);
			NOTIFY_SetState(1,NotifyState.OFF);
			NOTIFY_SetState(2,NotifyState.OFF);

			return 0;
		}
	}
}
