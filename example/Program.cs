/*
 * Prints library, Init and firmware results for the slot in the first argument (default 0), then
 * reads channels 0 to 3 at gain index 0.
 */
#:project ../src/pac9017W.csproj
using pac9017WNet;

int slot = args.Length > 0 ? int.Parse(args[0]) : 0;
Console.WriteLine($"Library version {pac9017W.LibVersion():X4}, date {pac9017W.LibDate()}");
short firmware = 0;
// Interpolation evaluates in order, so Init runs before FirmwareVersion.
Console.WriteLine($"Init {pac9017W.Init(slot)}, FirmwareVersion {pac9017W.FirmwareVersion(slot, ref firmware)}: {firmware:X4}");
for (int ch = 0; ch < 4; ch++)
{
  float volts = 0;
  short counts = 0;
  short status = pac9017W.ReadAI(slot, ch, 0, ref volts);
  pac9017W.ReadAIHex(slot, ch, 0, ref counts);
  Console.WriteLine($"Channel {ch}: ReadAI {status}, {volts} V, {counts} counts");
}
