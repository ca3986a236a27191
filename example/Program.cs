/*
 * Initializes the analyzer for the board version named in the first argument, tunes it to each
 * following frequency, prints the resulting settings and closes it.
 */
using System;
using Agilent.NPIM943X.Downconverter;

// Tunes the downconverter of one board version to each input frequency (MHz) given:
//   Example.exe Beagle20 2400 5000
class Program
{
    static void Main(string[] args)
    {
        Register_Analyzer analyzer = new Register_Analyzer();
        // Enum.Parse needs an exact member name, so an unknown version throws before
        // initialization.
        analyzer.DNCBoardVersion = (Register_Analyzer.BoardVersion)Enum.Parse(typeof(Register_Analyzer.BoardVersion), args[0]);
        analyzer.Ininitial_Analyzer();
        for (int i = 1; i < args.Length; i++)
        {
            analyzer.inputfreq = decimal.Parse(args[i]);
            // Parsing sits outside the try, so only tuning failures are reported and the loop
            // continues.
            try
            {
                analyzer.InputFreq_to_Channelswitch();
                analyzer.InputFreq_to_VCOfreq();
                Console.WriteLine("{0} MHz: LO2 VCO {1} MHz, AT2 {2} dB, IF {3} MHz", analyzer.inputfreq, Register_Analyzer.LO2_PLL_value[0], analyzer.AT2, analyzer.CFoutputFreq);
            }
            catch (Exception ex)
            {
                Console.WriteLine("{0} MHz: {1}", analyzer.inputfreq, ex.Message);
            }
        }
        analyzer.Close_Analyzer();
    }
}
