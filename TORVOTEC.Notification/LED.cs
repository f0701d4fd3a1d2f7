/*
 * Drives the green or red notification LED through the native NOTIFY_SetState, choosing output 0
 * or 1 from the Device name. ON and OFF switch the LED directly. CYCLE first writes the on
 * duration, off duration and count fields to that LED's registry key, then starts the cycle. The
 * setters for those three change only the fields, while the getters read the registry. Each State
 * change ends in the base setter, which raises StateChange.
 */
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
		static extern int NOTIFY_SetState(int dwIndex, NotifyState dwState);

		private NotifyType MyType;
		private Version MyVer;
		private int OutputIndex;
		private NotifyState MyState;
		/// <summary>
		/// These are the values a CYCLE writes when the matching setters have not been called: on
		/// and off durations of 1000 each and a count of 10.
		/// </summary>
		private int offDura = 1000;
		private int OnDura = 1000;
		private int Count = 10;
		private string ToStringValue = "LED";

		#region Public Functions

		public override string Name
		{
			get
			{
				// OutputIndex is 0 for green and 1 for red; any other value, including 2 for a
				// Vibrator device, gives "Unkown".
				if(OutputIndex == 0 )
					return "Green LED";
				else if(OutputIndex == 1)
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
			// even when OutputIndex matches no LED and nothing is switched.
			set
			{
				MyState= value;
				if(MyState == NotifyState.ON)
				{
					if(OutputIndex == 0 )
					{
						LedSet(0,NotifyState.ON);
					}
					else if(OutputIndex == 1)
					{
							LedSet(1,NotifyState.ON);
					}
				}
				else if(MyState == NotifyState.OFF)
				{
					if(OutputIndex == 0 )
					{
						LedSet(0,NotifyState.OFF);
					}
					else if(OutputIndex == 1)
					{
						LedSet(1,NotifyState.OFF);
					}
				}
				else if(MyState == NotifyState.CYCLE)
				{
					if(OutputIndex == 0 )
					{
						// Both branches pass OutputIndex, which here is 0 or 1, so LedCycle picks
						// the green or red key.
						LedCycle(OutputIndex,OnDura,offDura,Count);
					}
					else if(OutputIndex == 1)
					{
						LedCycle(OutputIndex,OnDura,offDura,Count);
					}
				}				
				// The base setter runs after the hardware call and for every state, including
				// UNKNOWN, which switches nothing, so StateChange handlers fire once the output
				// has been set.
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
				// Returns the instance made in the constructor, unlike the base property, which
				// makes a new one on each read.
				return MyVer;
			}
		}

		public int CycleCount
		{
			get
			{
				int count = 0;

				if(OutputIndex == 0 )
				{
					RegistryKey localMachine = Registry.LocalMachine;
					// A missing key gives null and leaves count at 0; GetValue also falls back to
					// 0 when the Count value is absent.
					RegistryKey subkey = localMachine.OpenSubKey("Software\\Scnapi32\\Notification\\GREENLED",true);
					if(subkey != null)
					{
					// The cast expects a DWORD, which SetValue writes for an int; a value stored
					// with another type throws InvalidCastException.
					count = (int)subkey.GetValue("Count",count);
					}

					if(subkey != null) subkey.Close();
					localMachine.Close();
				}
				else if(OutputIndex == 1)
				{
					RegistryKey localMachine = Registry.LocalMachine;
					RegistryKey subkey = localMachine.OpenSubKey("Software\\Scnapi32\\Notification\\REDLED",true);
					
					if(subkey != null)
					{
					count = (int)subkey.GetValue("Count",count);
					}
					if(subkey != null) subkey.Close();					
					localMachine.Close();
				}

				return count;
			}
			set
			{
				// Only the field changes; the registry and the getter catch up on the next State
				// CYCLE. Example: CycleCount = 5, then State = CYCLE, writes 5 to Count, and
				// CycleCount then reads 5.
				Count = value;
			}
		}

		public int OffDuration
		{
			get
			{
				// Same registry read as CycleCount, for OffDuration, giving 0 when the key or
				// value is missing or OutputIndex is 2.
				int duration = 0;

				if(OutputIndex == 0 )
				{
					RegistryKey localMachine = Registry.LocalMachine;
					RegistryKey subkey = localMachine.OpenSubKey("Software\\Scnapi32\\Notification\\GREENLED",true);
					
					if(subkey != null)
					{
					duration = (int)subkey.GetValue("OffDuration",duration);
					}

					if(subkey != null) subkey.Close();					
					localMachine.Close();
				}
				else if(OutputIndex == 1)
				{
					RegistryKey localMachine = Registry.LocalMachine;
					RegistryKey subkey = localMachine.OpenSubKey("Software\\Scnapi32\\Notification\\REDLED",true);
					
					if(subkey != null)
					{
					duration = (int)subkey.GetValue("OffDuration",duration);
					}

					if(subkey != null) subkey.Close();
					localMachine.Close();
				}
				return duration;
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
				int duration = 0;

				if(OutputIndex == 0 )
				{
					RegistryKey localMachine = Registry.LocalMachine;
					RegistryKey subkey = localMachine.OpenSubKey("Software\\Scnapi32\\Notification\\GREENLED",true);
					
					if(subkey != null)
					{
					duration = (int)subkey.GetValue("OnDuration",duration);
					}

					if(subkey != null) subkey.Close();
					localMachine.Close();
				}
				else if(OutputIndex == 1)
				{
					RegistryKey localMachine = Registry.LocalMachine;
					RegistryKey subkey = localMachine.OpenSubKey("Software\\Scnapi32\\Notification\\REDLED",true);
					
					if(subkey != null)
					{
					duration = (int)subkey.GetValue("OnDuration",duration);
					}

					if(subkey != null) subkey.Close();
					localMachine.Close();
				}
				return duration;
			}
			set
			{
				OnDura = value;
			}
		}
		public string ToString
		{
			get
			{
				return ToStringValue;
			}
			set
			{
				ToStringValue = value;
			}
		}
		#endregion
		/// <summary>
		/// A device name other than the three known ones leaves OutputIndex at 0, making this object
		/// drive the green LED.
		/// </summary>
		public LED(Device input)
		{
			// Names are compared exactly and case-sensitively with the strings that
			// AvailableDevices uses.
			if(input.DeviceName == "Green LED")
			{
				OutputIndex = 0;
			}
			else if(input.DeviceName == "Red LED")
			{
				OutputIndex = 1;
			}
			else if(input.DeviceName == "Vibrator")
			{
				OutputIndex = 2;
			}

			MyVer = new Version();
		}
		/// <param name="Select">0== green,1 == red</param>
		private void LedCycle(int Select, int OnDura, int OffDura, int Cycle)
		{
			// The values are written before LedSet is called with CYCLE; if the key is missing
			// nothing is written, but CYCLE is still sent.
			RegistryKey localMachine = Registry.LocalMachine;

			if(Select == 0)
			{
				RegistryKey subkey = localMachine.OpenSubKey("Software\\Scnapi32\\Notification\\GREENLED",true);
					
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
				RegistryKey subkey = localMachine.OpenSubKey("Software\\Scnapi32\\Notification\\REDLED",true);
					
				if(subkey != null)
				{
					subkey.SetValue("OnDuration",OnDura);
					subkey.SetValue("OffDuration",OffDura);
					subkey.SetValue("Count",Cycle);
				}
				if(subkey != null) subkey.Close();
			}
			localMachine.Close();

			// CYCLE starts the blink cycle.
			LedSet(Select,NotifyState.CYCLE);
		}

		/// <summary>
		/// Empty, and it hides NotifyObject.Dispose, so only a call through a NotifyObject
		/// reference switches the outputs off.
		/// </summary>
		public void Dispose()
		{
			
		}

		private void LedSet(int index, NotifyState state)
		{
			NOTIFY_SetState(index,state);
		}
	}
}
