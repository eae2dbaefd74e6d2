/*
 * Calls the pac9017W wrapper against the native library, whose Stub exports set per-slot input
 * voltages and read back the LED value, and checks return codes, scaling and range limits.
 */
using System.Runtime.InteropServices;
using pac9017WNet;
using Xunit;

// The stand-in keeps its state for the whole run, so each test uses a slot of its own.
public class pac9017WTests
{
  [DllImport("pac_i9017W.dll")]
  private static extern void pac_i9017W_Stub_SetInput(int slot, int ch, float volts);

  [DllImport("pac_i9017W.dll")]
  private static extern uint pac_i9017W_Stub_GetLED(int slot);

  [Fact]
  public void LibVersionAndDate()
  {
    Assert.Equal(0x0100, pac9017W.LibVersion());
    Assert.Matches(@"^[A-Z][a-z]{2} [ \d]\d \d{4} \d\d:\d\d:\d\d$", pac9017W.LibDate());
  }

  [Fact]
  public void Init()
  {
    float volts = 0;
    // Reading before Init gives -2, and Init rejects slot 8 with -1.
    Assert.Equal(-2, pac9017W.ReadAI(0, 0, 0, ref volts));
    Assert.Equal(0, pac9017W.Init(0));
    Assert.Equal(0, pac9017W.ReadAI(0, 0, 0, ref volts));
    Assert.Equal(-1, pac9017W.Init(8));
  }

  [Fact]
  public void FirmwareVersion()
  {
    short firmware = 0;
    // No Init comes first, yet the call still returns 0 and reports 0x0102.
    Assert.Equal(0, pac9017W.FirmwareVersion(1, ref firmware));
    Assert.Equal(0x0102, firmware);
  }

  [Fact]
  public void ReadAI()
  {
    float volts = 0;
    pac9017W.Init(2);
    pac_i9017W_Stub_SetInput(2, 0, 2.5f);
    pac_i9017W_Stub_SetInput(2, 1, -7f);
    pac9017W.ReadAI(2, 0, 1, ref volts);
    Assert.Equal(2.5f, volts);
    pac9017W.ReadAI(2, 1, 1, ref volts);
    // At gain index 1 a -7 V input reads back as -5 V, so readings are clamped to that range.
    Assert.Equal(-5f, volts);
  }

  [Fact]
  public void ReadAIHex()
  {
    short counts = 0;
    pac9017W.Init(3);
    pac_i9017W_Stub_SetInput(3, 0, 2.5f);
    Assert.Equal(0, pac9017W.ReadAIHex(3, 0, 1, ref counts));
    // 2.5 V at gain index 1 gives 16384 counts, half of 32768, and gain index 4 is rejected with
    // -4.
    Assert.Equal(16384, counts);
    Assert.Equal(-4, pac9017W.ReadAIHex(3, 0, 4, ref counts));
  }

  [Fact]
  public void SingleEnd()
  {
    float volts = 0;
    pac9017W.Init(4);
    // Channel 12 gives -3 until single-ended mode is enabled, and the mode is turned off again at
    // the end.
    Assert.Equal(-3, pac9017W.ReadAI(4, 12, 0, ref volts));
    pac9017W.EnableSingleEnd(4, 1);
    Assert.Equal(1, pac9017W.IsSingleEnd(4));
    Assert.Equal(0, pac9017W.ReadAI(4, 12, 0, ref volts));
    pac9017W.EnableSingleEnd(4, 0);
    Assert.Equal(0, pac9017W.IsSingleEnd(4));
  }

  [Fact]
  public void GainOffset_Info()
  {
    ushort gain = 0;
    // Offset starts at 1, so the assertion shows that the call writes 0.
    short offset = 1;
    Assert.Equal(0, pac9017W.GainOffset_Info(5, 2, ref gain, ref offset));
    Assert.Equal(0x8000, gain);
    Assert.Equal(0, offset);
    Assert.Equal(-4, pac9017W.GainOffset_Info(5, 9, ref gain, ref offset));
  }

  [Fact]
  public void SetLED()
  {
    Assert.Equal(0, pac9017W.SetLED(6, 5));
    Assert.Equal(5u, pac_i9017W_Stub_GetLED(6));
  }

  [Fact]
  public void Arr2Str()
  {
    // The bytes are read as 16-bit little-endian characters, and the trailing zero pair stays in
    // the string.
    Assert.Equal("AB\0", pac9017W.Arr2Str(new byte[] { 65, 0, 66, 0, 0, 0 }));
  }
}
