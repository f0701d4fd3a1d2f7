using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace TORVOTEC.Notification
{
	/// <summary>
	/// Green or red notification LED
	/// </summary>
	public class LED:NotifyObject
	{
		[DllImport("ntfyapi32.dll")]
		static extern int NOTIFY_SetState(int dwIndex, int  dwState);

		private NotifyType MyType;
		private Version MyVer;
		private int PrivateNum = new Int32();
		private NotifyState MyState;
		private int offDura = 1000;
		private int OnDura = 1000;
		private int Count = 10;
		private string stuName = "LED";

		#region Public Functions

		public override string Name
		{
			get
			{
				// PrivateNum is 0 for green and 1 for red; any other value, including 2 for a
				// Vibrator device, gives "Unkown".
				if(PrivateNum == 0 )
					return "Green LED";
				else if(PrivateNum == 1)
					return "Red LED";

				return "Unkown";									
			}
		}

		public override NotifyState State
		{
			get
			{

				return MyState;
			}
			// The state is stored before the hardware call, so State reports the requested value
			// even when PrivateNum matches no LED and nothing is switched.
			set
			{
				MyState= value;
				if(MyState == NotifyState.ON)
				{
					if(PrivateNum == 0 )
					{
						LedSet(0,1);
					}
					else if(PrivateNum == 1)
					{
							LedSet(1,1);
					}
				}
				else if(MyState == NotifyState.OFF)
				{
					if(PrivateNum == 0 )
					{
						LedSet(0,0);
					}
					else if(PrivateNum == 1)
					{
						LedSet(1,0);
					}
				}
				else if(MyState == NotifyState.CYCLE)
				{
					if(PrivateNum == 0 )
					{
						// Cycling sends the values last given to the setters (defaults 1000 ms on,
						// 1000 ms off, 10 cycles), not what the getters read back.
						LedCycle(PrivateNum,OnDura,offDura,Count);
					}
					else if(PrivateNum == 1)
					{
						LedCycle(PrivateNum,OnDura,offDura,Count);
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

		/// <summary>
		/// The getter reads the registry while the setter only stores a field; a set value appears
		/// here only after State is set to CYCLE writes it out.
		/// </summary>
		public int CycleCount
		{
			get
			{
				int count = 0;

				if(PrivateNum == 0 )
				{
					RegistryKey g_destination = Registry.LocalMachine;
					// Opened writable although only read, so this needs write access to the key.
					RegistryKey subkey = g_destination.OpenSubKey("Software\\Scnapi32\\Notification\\GREENLED",true);
					if(subkey != null)
					{
					// Returns 0 when the key is missing; the cast throws if the stored value is
					// not a DWORD.
					count = (int)subkey.GetValue("Count",count);
					}

					if(subkey != null) subkey.Close();
					g_destination.Close();
				}
				else if(PrivateNum == 1)
				{
					RegistryKey g_destination = Registry.LocalMachine;
					RegistryKey subkey = g_destination.OpenSubKey("Software\\Scnapi32\\Notification\\REDLED",true);
					
					if(subkey != null)
					{
					count = (int)subkey.GetValue("Count",count);
					}
					if(subkey != null) subkey.Close();					
					g_destination.Close();
				}

				return count;
			}
			set
			{
				Count = value;
			}
		}

		public int OffDuration
		{
			get
			{
				int count = 0;

				if(PrivateNum == 0 )
				{
					RegistryKey g_destination = Registry.LocalMachine;
					RegistryKey subkey = g_destination.OpenSubKey("Software\\Scnapi32\\Notification\\GREENLED",true);
					
					if(subkey != null)
					{
					count = (int)subkey.GetValue("OffDuration",count);
					}

					if(subkey != null) subkey.Close();					
					g_destination.Close();
				}
				else if(PrivateNum == 1)
				{
					RegistryKey g_destination = Registry.LocalMachine;
					RegistryKey subkey = g_destination.OpenSubKey("Software\\Scnapi32\\Notification\\REDLED",true);
					
					if(subkey != null)
					{
					count = (int)subkey.GetValue("OffDuration",count);
					}

					if(subkey != null) subkey.Close();
					g_destination.Close();
				}
				return count;
			}
			set
			{
				offDura = value;
			}
		}
		public int OnDuration
		{
			get
			{
				int count = 0;

				if(PrivateNum == 0 )
				{
					RegistryKey g_destination = Registry.LocalMachine;
					RegistryKey subkey = g_destination.OpenSubKey("Software\\Scnapi32\\Notification\\GREENLED",true);
					
					if(subkey != null)
					{
					count = (int)subkey.GetValue("OnDuration",count);
					}

					if(subkey != null) subkey.Close();
					g_destination.Close();
				}
				else if(PrivateNum == 1)
				{
					RegistryKey g_destination = Registry.LocalMachine;
					RegistryKey subkey = g_destination.OpenSubKey("Software\\Scnapi32\\Notification\\REDLED",true);
					
					if(subkey != null)
					{
					count = (int)subkey.GetValue("OnDuration",count);
					}

					if(subkey != null) subkey.Close();
					g_destination.Close();
				}
				return count;
			}
			set
			{
				OnDura = value;
			}
		}
		/// <summary>
		/// A property, not an override, so object.ToString() still returns the type name.
		/// </summary>
		public string ToString
		{
			get
			{
				return stuName;
			}
			set
			{
				stuName = value;
			}
		}
		#endregion
		/// <summary>
		/// A device name other than the three known ones leaves PrivateNum at 0, making this object
		/// drive the green LED.
		/// </summary>
		public LED(Device input)
		{
			if(input.DeviceName == "Green LED")
			{
				PrivateNum = 0;
			}
			else if(input.DeviceName == "Red LED")
			{
				PrivateNum = 1;
			}
			else if(input.DeviceName == "Vibrator")
			{
				PrivateNum = 2;
			}

			MyVer = new Version();
		}
		/// <param name="Select">0== green,1 == red</param>
		private void LedCycle(int Select, int OnDura, int OffDura, int Cycle)
		{
			// Timings must be in the registry before state 2 is sent, since the cycle setup reads
			// them from there; if the key is missing the old values are used.
			RegistryKey g_destination = Registry.LocalMachine;

			if(Select == 0)
			{
				RegistryKey subkey = g_destination.OpenSubKey("Software\\Scnapi32\\Notification\\GREENLED",true);
					
				if(subkey != null)
				{
					subkey.SetValue("OnDuration",OnDura);
					subkey.SetValue("OffDuration",OffDura);
					subkey.SetValue("Count",Cycle);
				}

				if(subkey != null) subkey.Close();
			}
			else if(Select == 1)
			{
				RegistryKey subkey = g_destination.OpenSubKey("Software\\Scnapi32\\Notification\\REDLED",true);
					
				if(subkey != null)
				{
					subkey.SetValue("OnDuration",OnDura);
					subkey.SetValue("OffDuration",OffDura);
					subkey.SetValue("Count",Cycle);
				}
				if(subkey != null) subkey.Close();
			}
			g_destination.Close();

			// State 2 starts the blink cycle.
			LedSet(Select,2);
		}

		public void Dispose()
		{
			
		}

		private void LedSet(int a , int b)
		{
			NOTIFY_SetState(a,b);
		}
	}
}
