using System;
using System.IO;
using System.Windows.Forms;
using Agilent.NPIM943X.Debug;
using Agilent.NPIM943X.Downconverter;
using Xunit;

// Register_Analyzer keeps its adapter, LO values and AT2 table in static fields.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class AnalyzerTestBase : IDisposable
{
    protected readonly Register_Analyzer analyzer = new Register_Analyzer();
    protected readonly Register_Debug debug = new Register_Debug();

    protected AnalyzerTestBase()
    {
        // Both boards then read and write one register store.
        Register_Debug.myFTDI = Register_Analyzer.myFTDI;
        Register_Analyzer.LO1_value[0] = 3400;
        Register_Analyzer.LO2_PLL_value[5] = 0;
        Register_Analyzer.LO2_PLL_value[8] = 1;
        analyzer.VCOfreq_to_AT2_cal_data_read();
    }

    public void Dispose()
    {
        analyzer.Close_Analyzer();
    }

    protected uint Reg(int address)
    {
        // Read_Data returns hex text, so "0000000F" gives 15.
        return Convert.ToUInt32(analyzer.Read_Data(address), 16);
    }

    protected static string Csv(string name)
    {
        return Path.Combine(Application.StartupPath, "csv", name);
    }
}
