using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace TORVOTEC.Notification
{
	/// <summary>
	/// Summary description for Vibrator.
	/// </summary>
	public class Vibrator:NotifyObject
	{
		[DllImport("ntfyapi32.dll")]
		static extern int NOTIFY_SetState(int dwIndex, NotifyState dwState);

		private int OutputIndex;
		private string DeviceName;
		/// <summary>
		/// Default vibration length, 5000, used until the registry value is read or a new one is
		/// set; a value set is not replaced by reading until State CYCLE has written it.
		/// </summary>
		private int Dura = 5000;
		private bool DurationSet;
		private NotifyType MyType = NotifyType.VIBRATOR;
		private NotifyState MyState;
		private Version MyVer;

		public int Duration
		{
			get
			{
				RegistryKey localMachine = Registry.LocalMachine;
				RegistryKey subkey = localMachine.OpenSubKey("Software\\Scnapi32\\Notification\\VIBRATOR",true);
					
				if(subkey != null && !DurationSet)
				{
					// A value set but not yet written by State CYCLE is kept, not replaced by the
					// registry's.
					Dura = (int)subkey.GetValue("Duration", Dura);
				}			

				if(subkey != null) subkey.Close();
				localMachine.Close();

				return Dura;
			}
			set
			{
				Dura = value;
				DurationSet = true;
			}
		}
		public override string Name
		{
			get
			{
				return DeviceName;	
			}
			set
			{
				DeviceName = value;
			}
		}

		public override NotifyState State
		{
			get
			{
				return MyState;
			}
			set
			{
				// Only a Vibrator built from the device named "Vibrator" gets OutputIndex 2;
				// otherwise the state is stored and no hardware call is made.
				MyState = value;
				if(MyState == NotifyState.ON)
				{
					if(OutputIndex == 2)
					VibratorSet(2,NotifyState.ON);
				}
				else if(MyState == NotifyState.OFF)
				{
					if(OutputIndex == 2)
						VibratorSet(2,NotifyState.OFF);
				}
				else if(MyState == NotifyState.CYCLE)
				{
					if(OutputIndex == 2)
					{
						RegistryKey localMachine = Registry.LocalMachine;
						RegistryKey subkey = localMachine.OpenSubKey("Software\\Scnapi32\\Notification\\VIBRATOR",true);				
					
						if(subkey != null)
							subkey.SetValue("Duration",Dura);
						
						if(subkey != null) subkey.Close();
						localMachine.Close();
						DurationSet = false;

						VibratorSet(2,NotifyState.CYCLE);
					}
				}
				base.State = value;
			}
		}

		public override NotifyType Type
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
		
		public override Version Version
		{
			get
			{
				return MyVer;
			}
		}

		public void Dispose()
		{

		}

		public Vibrator(Device input)
		{
			if(input.DeviceName == "Vibrator")
			{
				OutputIndex = 2;
			}

			// The name comes from the device, so Name is null-free only when the device has a
			// name.
			DeviceName = input.DeviceName;
			MyVer = new Version();
		}

		private void VibratorSet(int index, NotifyState state)
		{
			NOTIFY_SetState(index,state);
		}
	}
}
