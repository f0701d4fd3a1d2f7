/*
 * Describes the three fixed notification outputs (green LED, red LED and vibrator), each as a
 * name, a NotifyType and a hardware index. The LED and Vibrator constructors pick their output by
 * matching DeviceName.
 */
namespace TORVOTEC.Notification
{
	public class Device
	{

		private static Device[] ReturnDevice = new Device[3];

		private static Device GreenLEDDevice =new Device("Green LED",NotifyType.LED, 0);

		private static Device RedLEDDevice = new Device("Red LED", NotifyType.LED, 1);

		private static Device VibratorDevice = new Device( "Vibrator", NotifyType.VIBRATOR, 2);


		public static Device[] AvailableDevices
		{
			get
			{				
				// Each get refills and returns the same shared array, so an element a caller
				// overwrites is restored on the next read, and every caller holding the array sees
				// that.
				ReturnDevice[0] = GreenLEDDevice;
				ReturnDevice[1] = RedLEDDevice;
				ReturnDevice[2] = VibratorDevice;
	
				return ReturnDevice;
			}
		}

		public bool IsSimulatingDevice
		{
			get
			{
				return false;
			}
		}

		private int index = 0;
		public int ObjectIndex
		{
			get
			{
				return PrvIndex;
			}
		}
		private NotifyType PrvNotifyType;
		public NotifyType ObjectType
		{
			get
			{
				return PrvNotifyType;
			}
		}
		private string PrvDeviceName;
		public string DeviceName
		{
			get
			{
				return PrvDeviceName;
			}
		}
		public string FriendlyName
		{
			get
			{
				return PrvDeviceName;
			}

		}
		private int PrvIndex;
		public Device(string name, NotifyType type, int index)
		{
			PrvDeviceName = name;
			PrvNotifyType = type;
			PrvIndex = index;

		}
	}
}
