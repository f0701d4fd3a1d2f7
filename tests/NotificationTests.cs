/*
 * Checks the notification outputs through NOTIFY_StubGetState, which reports an output's state by
 * index; the asserts read 0 as off, 1 as on and 2 as cycling. The static constructor points the
 * registry at a copy beside the test assembly before any test runs, because the LED cycle timing
 * and the vibrator duration are kept there. Named finds a device by DeviceName among those
 * AvailableDevices lists.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using TORVOTEC.Notification;
using Xunit;

// The stand-ins keep process-wide state, so no two tests may run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TORVOTEC.Tests
{
    public class NotificationTests
    {
        [DllImport("ntfyapi32.dll")]
        static extern int NOTIFY_StubGetState(int dwIndex);

        // Points Mono's registry at the copy of stubs/registry that the build puts beside the
        // tests, before anything opens Registry.LocalMachine.
        static NotificationTests()
        {
            // Derived from the test assembly's location, so the path holds wherever the tests are
            // run from.
            string here = Path.GetDirectoryName(typeof(NotificationTests).Assembly.Location);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(here, "registry"));
        }

        static Device Named(string name)
        {
            // Returns null when no device has that name; every call in this class passes one of
            // the three listed names.
            return Array.Find(Device.AvailableDevices, d => d.DeviceName == name);
        }

        [Fact]
        public void AvailableDevicesListsTheThreeOutputs()
        {
            Device[] devices = Device.AvailableDevices;

            // Order matters: ObjectIndex 0 to 2 is the index NOTIFY_StubGetState takes, and the
            // example program uses indexes 0 and 1.
            Assert.Equal(new[] { "Green LED", "Red LED", "Vibrator" }, Array.ConvertAll(devices, d => d.FriendlyName));
            Assert.Equal(new[] { NotifyType.LED, NotifyType.LED, NotifyType.VIBRATOR }, Array.ConvertAll(devices, d => d.ObjectType));
            Assert.Equal(new[] { 0, 1, 2 }, Array.ConvertAll(devices, d => d.ObjectIndex));
        }

        [Fact]
        public void GreenLedSwitchesOnThenOff()
        {
            LED green = new LED(Named("Green LED"));
            var seen = new System.Collections.Generic.List<int>();
            // The handler records the output's state when StateChange fires. The expected
            // sequence, 1 then 0, shows the event comes after the switch.
            green.StateChange += (sender, e) =>
            {
                Assert.Same(green, sender);
                seen.Add(NOTIFY_StubGetState(0));
            };

            green.State = NotifyState.ON;
            Assert.Equal(1, NOTIFY_StubGetState(0));
            Assert.Equal("Green LED", green.Name);

            green.State = NotifyState.OFF;
            Assert.Equal(0, NOTIFY_StubGetState(0));
            Assert.Equal(new[] { 1, 0 }, seen);
        }

        [Fact]
        public void RedLedCyclesWithTheTimingWrittenToTheRegistry()
        {
            LED red = new LED(Named("Red LED"));
            // Timing is set before CYCLE; the registry check below expects OnDuration under the
            // REDLED key to be 300.
            red.OnDuration = 300;
            red.OffDuration = 200;
            red.CycleCount = 4;

            red.State = NotifyState.CYCLE;

            Assert.Equal(2, NOTIFY_StubGetState(1));
            Assert.Equal(300, red.OnDuration);
            Assert.Equal(200, red.OffDuration);
            Assert.Equal(4, red.CycleCount);
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey("Software\\Scnapi32\\Notification\\REDLED"))
            {
                Assert.Equal(300, key.GetValue("OnDuration"));
            }
            // Switching off at the end keeps later tests from finding a cycling output.
            red.State = NotifyState.OFF;
        }

        [Fact]
        public void VibratorCyclesForTheDurationKeptInTheRegistry()
        {
            Vibrator vibrator = new Vibrator(Named("Vibrator"));
            vibrator.Duration = 1500;

            vibrator.State = NotifyState.CYCLE;

            Assert.Equal(2, NOTIFY_StubGetState(2));
            // A fresh Vibrator is expected to read Duration from the registry, so 1500 shows the
            // cycle stored it.
            Assert.Equal(1500, new Vibrator(Named("Vibrator")).Duration);

            // A value read back before the next cycle is the one just set, and the cycle keeps it.
            vibrator.Duration = 2500;
            Assert.Equal(2500, vibrator.Duration);
            vibrator.State = NotifyState.CYCLE;
            Assert.Equal(2500, new Vibrator(Named("Vibrator")).Duration);

            vibrator.State = NotifyState.OFF;
            Assert.Equal(0, NOTIFY_StubGetState(2));
        }

        [Fact]
        public void DisposeSwitchesEveryOutputOff()
        {
            new LED(Named("Green LED")).State = NotifyState.ON;
            new LED(Named("Red LED")).State = NotifyState.ON;
            NotifyObject vibrator = new Vibrator(Named("Vibrator"));
            vibrator.State = NotifyState.ON;

            // Dispose through one output returns 0 and is expected to switch all three off, not
            // only the vibrator.
            Assert.Equal(0, vibrator.Dispose());

            Assert.Equal(new[] { 0, 0, 0 }, new[] { NOTIFY_StubGetState(0), NOTIFY_StubGetState(1), NOTIFY_StubGetState(2) });
        }

        [Fact]
        public void AnUnknownDeviceNameDrivesTheGreenLed()
        {
            // An unknown name with index 5 still switches output 0, the green LED.
            LED led = new LED(new Device("Blue LED", NotifyType.LED, 5));

            led.State = NotifyState.ON;

            Assert.Equal(1, NOTIFY_StubGetState(0));
            led.State = NotifyState.OFF;
        }

        [Fact]
        public void AVibratorBuiltFromAnLedDeviceSwitchesNothing()
        {
            Vibrator vibrator = new Vibrator(Named("Red LED"));

            vibrator.State = NotifyState.ON;

            // State reports ON although neither the red LED nor the vibrator changed.
            Assert.Equal(NotifyState.ON, vibrator.State);
            Assert.Equal(new[] { 0, 0 }, new[] { NOTIFY_StubGetState(1), NOTIFY_StubGetState(2) });
        }
    }
}
