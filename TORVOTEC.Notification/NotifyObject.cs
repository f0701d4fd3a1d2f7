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
		/// state 0 is off, 1 on, 2 cycle.
		/// </summary>
		[DllImport("ntfyapi32.dll")]
		static extern int NOTIFY_SetState(int dwIndex, int dwState);


		private EventHandler c;
    
		public event EventHandler StateChange
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add		{c+=value;}
			[MethodImpl(MethodImplOptions.Synchronized)]	
			remove	{c-=value;}
		}

		private string NotObj;
		public virtual string Name
		{
			get
			{
				return NotObj;
			}
			set
			{
				NotObj = value;
			}
		}

		private Version PrvNotifyVersion;
		public virtual Version Version
		{
			get
			{				
				// Each read builds a fresh Version, so two reads never return the same instance.
				PrvNotifyVersion = new Version();
				return PrvNotifyVersion;
			}
		}
		private NotifyState MyTest;
		public virtual NotifyState State
		{
			get
			{
				return MyTest;
			}
			set
			{
				MyTest = value;
				if (c != null)
					c(this, EventArgs.Empty);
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
		/// <summary>
		/// Switches all three outputs off regardless of which one this object drives; the return
		/// value is always 0.
		/// </summary>
		public int Dispose()
		{
			NOTIFY_SetState(0,0);
			NOTIFY_SetState(1,0);
			NOTIFY_SetState(2,0);

			return 0;
		}
	}
}
