/*
 * Exposes a native analog-input library as static C# methods by forwarding each call through
 * P/Invoke to pac_i9017W.dll. Most calls take a slot number, and the reading calls also take a
 * channel and gain. Each call returns the library's short status code, and any measured or
 * configured values come back through ref parameters. The library date is the one value that gets
 * extra handling: a fixed byte buffer is filled and then turned into a string by the private
 * helper.
 */
using System;
using System.Text;
namespace pac9017WNet
{
  public class pac9017W
  {
    private static int[] slotCurrentChIndex = new int[8];
    private static int[] slotCurrentGain = new int[8];

    public static short LibVersion()
    {
      return NativeMethods.pac_i9017W_GetLibVersion();
    }

    public static short FirmwareVersion(int slot, ref short firmware)
    {
      return NativeMethods.pac_i9017W_GetFirmwareVersion(slot, ref firmware);
    }

    public static string LibDate()
    {
      // A fixed 32-byte buffer is handed to the native call; any unused tail stays zero and is
      // stripped by AscArr2Str.
      byte[] libDate = new byte[32];
      NativeMethods.pac_i9017W_GetLibDate(libDate);
      return AscArr2Str(libDate);
    }

    public static short Init(int slot)
    {
      return NativeMethods.pac_i9017W_Init(slot);
    }

    /// <summary>
    /// The return value is the status code; the scaled reading arrives in fValue, while ReadAIHex
    /// gives the raw 16-bit value for the same slot, channel and gain.
    /// </summary>
    public static short ReadAI(int slot, int ch, int gain, ref float fValue)
    {
      return NativeMethods.pac_i9017W_ReadAI(slot, ch, gain, ref fValue);
    }

    public static short ReadAIHex(int slot, int ch, int gain, ref short hex16Bit)
    {
      return NativeMethods.pac_i9017W_ReadAIHex(slot, ch, gain, ref hex16Bit);
    }

    public static short IsSingleEnd(int slot) 
    {
      return NativeMethods.pac_i9017W_GetSingleEnd(slot);
    }

    /// <summary>
    /// No status is returned here, so a failed native call cannot be detected by the caller.
    /// </summary>
    public static void EnableSingleEnd(int slot, int enableStatus)
    {
      NativeMethods.pac_i9017W_SetSingleEnd(slot, enableStatus);
    }

    /// <summary>
    /// Both the stored gain value and offset value for the chosen gain are delivered through the
    /// ref parameters.
    /// </summary>
    public static short GainOffset_Info(int slot, int gain, ref ushort gainValue, ref short offsetValue)
    {
      return NativeMethods.pac_i9017W_ReadGainOffset_Info(slot, gain, ref gainValue, ref offsetValue);
    }

    public static short SetLED(int slot, uint led)
    {
      return NativeMethods.pac_i9017W_SetLED(slot, led);
    }

    private static string AscArr2Str(byte[] b)
    {
      // Each input byte becomes one two-byte UTF-16 char; the whole result is read and the zero
      // padding after the text is cut off.
      return Encoding.Unicode.GetString(Encoding.Convert(Encoding.ASCII, Encoding.Unicode, b)).TrimEnd('\0');
    }

    /// <summary>
    /// Unlike AscArr2Str, this reads the buffer as two-byte little-endian UTF-16 and trims nothing.
    /// For example, bytes 41 00 42 00 give "AB", and zero padding would remain as '\0' chars.
    /// </summary>
    public static string Arr2Str(byte[] buffer)
    {
      return new UnicodeEncoding().GetString(buffer, 0, buffer.Length);
    }

    /// <summary>
    /// Holds the P/Invoke declarations, each bound by a literal DLL name and using default
    /// marshaling, so a byte[] is passed as a pointer to the array.
    /// </summary>
    private class NativeMethods
    {
      private const string lib = "pac_i9017W.dll";

      [System.Runtime.InteropServices.DllImport("pac_i9017W.dll")]
      public static extern short pac_i9017W_GetLibVersion();

      [System.Runtime.InteropServices.DllImport("pac_i9017W.dll")]
      public static extern void pac_i9017W_GetLibDate(byte[] libDate);

      [System.Runtime.InteropServices.DllImport("pac_i9017W.dll")]
      public static extern short pac_i9017W_GetFirmwareVersion(int slot, ref short firmware);

      [System.Runtime.InteropServices.DllImport("pac_i9017W.dll")]
      public static extern short pac_i9017W_GetSingleEnd(int slot);

      [System.Runtime.InteropServices.DllImport("pac_i9017W.dll")]
      public static extern void pac_i9017W_SetSingleEnd(int slot, int selection);

      [System.Runtime.InteropServices.DllImport("pac_i9017W.dll")]
      public static extern short pac_i9017W_ReadGainOffset_Info(int slot, int gain, ref ushort gainValue, ref short offsetValue);

      [System.Runtime.InteropServices.DllImport("pac_i9017W.dll")]
      public static extern short pac_i9017W_Init(int slot);

      [System.Runtime.InteropServices.DllImport("pac_i9017W.dll")]
      public static extern short pac_i9017W_SetLED(int slot, uint led);

      [System.Runtime.InteropServices.DllImport("pac_i9017W.dll")]
      public static extern short pac_i9017W_ReadAI(int slot, int ch, int gain, ref float fValue);

      [System.Runtime.InteropServices.DllImport("pac_i9017W.dll")]
      public static extern short pac_i9017W_ReadAIHex(int slot, int ch, int gain, ref short iValue);
    }
  }
}
