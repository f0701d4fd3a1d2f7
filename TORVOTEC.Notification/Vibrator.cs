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
		static extern int NOTIFY_SetState(int dwIndex, int dwState);

		private int PrivateNum;
		private string DeviceName;
		/// <summary>
		/// Default vibration length, 5000, used until the registry value is read or a new one is
		/// set; a value set is not replaced by reading until State CYCLE has written it.
		/// </summary>
		private int Var = 5000;
		private bool DurationSet;
		private NotifyType MyType = NotifyType.VIBRATOR;
		private NotifyState MyState;
		private Version MyVer;

		public int Duration
		{
			get
			{
				RegistryKey g_destination = Registry.LocalMachine;
				RegistryKey subkey = g_destination.OpenSubKey("Software\\Scnapi32\\Notification\\VIBRATOR",true);
					
				if(subkey != null && !DurationSet)
				{
					// A value set but not yet written by State CYCLE is kept, not replaced by the
					// registry's.
					Var = (int)subkey.GetValue("Duration", Var);
				}			

				if(subkey != null) subkey.Close();
				g_destination.Close();

				return Var;
			}
			set
			{
				Var = value;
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
				// Only a Vibrator built from the device named "Vibrator" gets PrivateNum 2;
				// otherwise the state is stored and no hardware call is made.
				MyState = value;
				if(MyState == NotifyState.ON)
				{
					if(PrivateNum == 2)
					LedSet(2,1);
				}
				else if(MyState == NotifyState.OFF)
				{
					if(PrivateNum == 2)
						LedSet(2,0);
				}
				else if(MyState == NotifyState.CYCLE)
				{
					if(PrivateNum == 2)
					{
						RegistryKey g_destination = Registry.LocalMachine;
						RegistryKey subkey2 = g_destination.OpenSubKey("Software\\Scnapi32\\Notification\\VIBRATOR",true);				
					
						if(subkey2 != null)
							subkey2.SetValue("Duration",Var);
						
						if(subkey2 != null) subkey2.Close();
						g_destination.Close();
						DurationSet = false;

						LedSet(2,2);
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
				PrivateNum = 2;
			}

			// The name comes from the device, so Name is null-free only when the device has a
			// name.
			DeviceName = input.DeviceName;
			MyVer = new Version();
		}

		private void LedSet(int a , int b)
		{
			NOTIFY_SetState(a,b);
		}
	}
}
