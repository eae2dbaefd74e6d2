/* Stand-in for the native library pac_i9017W.dll and its analog input module, which are not on
   these machines: one simulated module in each slot 0-7. */
#include <math.h>
#include <string.h>

static struct
{
  int ready, singleEnd;
  unsigned led;
  float volts[16];
} modules[8];

static int badSlot(int slot)
{
  return slot < 0 || slot > 7;
}

short pac_i9017W_GetLibVersion(void)
{
  return 0x0100;
}

void pac_i9017W_GetLibDate(char *libDate)
{
  strcpy(libDate, __DATE__ " " __TIME__);
}

short pac_i9017W_GetFirmwareVersion(int slot, short *firmware)
{
  if (badSlot(slot))
    return -1;
  *firmware = 0x0102;
  return 0;
}

short pac_i9017W_GetSingleEnd(int slot)
{
  return badSlot(slot) ? -1 : modules[slot].singleEnd;
}

void pac_i9017W_SetSingleEnd(int slot, int selection)
{
  if (!badSlot(slot))
    modules[slot].singleEnd = selection != 0;
}

short pac_i9017W_ReadGainOffset_Info(int slot, int gain, unsigned short *gainValue, short *offsetValue)
{
  if (badSlot(slot))
    return -1;
  if (gain < 0 || gain > 3)
    return -4;
  *gainValue = 0x8000;
  *offsetValue = 0;
  return 0;
}

short pac_i9017W_Init(int slot)
{
  if (badSlot(slot))
    return -1;
  modules[slot].ready = 1;
  return 0;
}

short pac_i9017W_SetLED(int slot, unsigned led)
{
  if (badSlot(slot))
    return -1;
  modules[slot].led = led;
  return 0;
}

/* Checks a read; on success gives the full scale of the gain code and the clamped voltage. */
static short readInput(int slot, int ch, int gain, float *scale, float *volts)
{
  if (badSlot(slot))
    return -1;
  if (!modules[slot].ready)
    return -2;
  if (ch < 0 || ch > (modules[slot].singleEnd ? 15 : 7))
    return -3;
  if (gain < 0 || gain > 3)
    return -4;
  *scale = 10.0f / (1 << gain);
  *volts = fminf(fmaxf(modules[slot].volts[ch], -*scale), *scale);
  return 0;
}

short pac_i9017W_ReadAI(int slot, int ch, int gain, float *fValue)
{
  float scale;
  return readInput(slot, ch, gain, &scale, fValue);
}

short pac_i9017W_ReadAIHex(int slot, int ch, int gain, short *iValue)
{
  float scale, volts;
  short status = readInput(slot, ch, gain, &scale, &volts);
  if (status == 0)
    *iValue = (short)lroundf(volts / scale * 32767);
  return status;
}

void pac_i9017W_Stub_SetInput(int slot, int ch, float volts)
{
  modules[slot].volts[ch] = volts;
}

unsigned pac_i9017W_Stub_GetLED(int slot)
{
  return modules[slot].led;
}
