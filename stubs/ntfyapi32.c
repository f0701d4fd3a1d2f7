/*
 * Stand-in for the device's ntfyapi32.dll (the notification LEDs and the vibrator), built with
 * gcc into libntfyapi32.so. It keeps the state of outputs 0 (green LED), 1 (red LED) and
 * 2 (vibrator) in memory and prints one line for every change, so that a person running a
 * program sees the output change.
 */
#include <stdio.h>

#define OUTPUT_COUNT 3
#define STATE_COUNT 3

static const char *output_names[OUTPUT_COUNT] = { "Green LED", "Red LED", "Vibrator" };
static const char *state_names[STATE_COUNT] = { "off", "on", "cycling" };
static int output_states[OUTPUT_COUNT];

/* Sets output dwIndex to state dwState (0 off, 1 on, 2 cycle); 0 on success, 1 for an output
 * or a state that the device does not have. */
int NOTIFY_SetState(int dwIndex, int dwState)
{
    if (dwIndex < 0 || dwIndex >= OUTPUT_COUNT || dwState < 0 || dwState >= STATE_COUNT)
        return 1;
    if (output_states[dwIndex] != dwState) {
        output_states[dwIndex] = dwState;
        printf("[ntfyapi32] %s %s\n", output_names[dwIndex], state_names[dwState]);
        fflush(stdout);
    }
    return 0;
}

/* The stand-in's own export, not the device's: the state of output dwIndex, for tests;
 * -1 for an output that the device does not have. */
int NOTIFY_StubGetState(int dwIndex)
{
    if (dwIndex < 0 || dwIndex >= OUTPUT_COUNT)
        return -1;
    return output_states[dwIndex];
}
