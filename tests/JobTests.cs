using System;
using System.IO;
using Agilent.NPIM943X.Downconverter;
using Xunit;

// One short test for each job of the library, through Register_Analyzer with the adapter stand-in behind it.
public class JobTests : AnalyzerTestBase
{
    [Fact]
    public void InitialisePowersUpBoardsAndLoadsAT2Table()
    {
        // Clearing the table first makes the 119-point length below prove that initialisation
        // reloaded it.
        Register_Analyzer.myLO_to_AT2.outputfreq = null;

        Assert.Equal(1, analyzer.Ininitial_Analyzer(true));

        Assert.Equal("0000000D", debug.Read_Data(debug.Board_Control_address));
        Assert.Equal(0x0Fu, Reg(analyzer.PowerSupply_address));
        Assert.Equal(0x1B0000u, Reg(analyzer.DAC_RAM_address));
        Assert.Equal(119, Register_Analyzer.myLO_to_AT2.outputfreq.Length);
        Assert.Equal(16, analyzer.AT2);

        // With the board initialised, turning tuning mode off sets LO1 to 6800; after
        // Close_Analyzer(true) the same setter leaves the 3400 put back below.
        analyzer.LOTuningMode = false;
        Assert.Equal(6800m, Register_Analyzer.LO1_value[0]);
        analyzer.Close_Analyzer(true);
        Register_Analyzer.LO1_value[0] = 3400;
        analyzer.LOTuningMode = false;
        Assert.Equal(3400m, Register_Analyzer.LO1_value[0]);
    }

    [Fact]
    public void WrittenRegisterReadsBack()
    {
        // Lowercase and short hex are accepted; reads come back as eight upper-case digits, so "F"
        // reads "0000000F".
        Assert.Equal(1, analyzer.Write_Data("1234abcd", 0x10));
        Assert.Equal(1, analyzer.Write_Data("F", 0x11));

        Assert.Equal("1234ABCD", analyzer.Read_Data(0x10));
        Assert.Equal("0000000F", analyzer.Read_Data(0x11));
    }

    [Fact]
    public void TuneBeagle20To2400MHz()
    {
        analyzer.inputfreq = 2400;
        analyzer.InputFreq_to_Channelswitch();
        analyzer.InputFreq_to_VCOfreq();

        Assert.Equal(2100m, Register_Analyzer.LO2_PLL_value[0]);
        Assert.Equal(300, analyzer.CFoutputFreq);
        Assert.Equal(16, analyzer.AT2);
        Assert.Equal(2, analyzer.SW_2LO_Filter_Num);
        Assert.Equal(0xD8191Eu, Reg(analyzer.RfControl_address));
    }

    [Fact]
    public void LO1RegistersFromLO1Value()
    {
        // Each step is checked before the next one overwrites the shared LO1 RAM address.
        Register_Analyzer.LO1_value[0] = 3412.5m;

        analyzer.LO1_Output_set();
        Assert.Equal(0x08800000u, Reg(analyzer.LO1_RAM_address));
        analyzer.LO1_R_Register_set();
        Assert.Equal(0x04000004u, Reg(analyzer.LO1_RAM_address));
        analyzer.LO1_ChargePump_set();
        Assert.Equal(0x12B27FFEu, Reg(analyzer.LO1_RAM_address));
        analyzer.LO1_Write();
        Assert.Equal(0x08000000u, Reg(analyzer.LO1_RAM_address));
    }

    [Fact]
    public void LO2OutputAndReadback()
    {
        analyzer.LO2_PLL_Write();
        Assert.Equal(0x083476D6u, Reg(analyzer.LO2_PLL_address));

        Register_Analyzer.LO2_PLL_value[0] = 2112.5m;
        analyzer.LO2_PLL_Output_set();
        Assert.Equal(0x08800000u, Reg(analyzer.LO2_PLL_address));
        Assert.Equal(120m, Register_Analyzer.LO2_PLL_value[3]);
        analyzer.LO2_PLL_R_Register_set();
        Assert.Equal(0x04000004u, Reg(analyzer.LO2_PLL_address));

        // Status and mode words are set first; after the readback the mode register still holds 5.
        analyzer.Write_Data("00000002", analyzer.Status_Reg_address);
        analyzer.Write_Data("00000005", analyzer.Mode_Reg_address);
        Register_Analyzer.LO2_PLL_value[5] = 16;
        Assert.Equal("A0000000", analyzer.LO2_PLL_Read());
        Assert.Equal(5u, Reg(analyzer.Mode_Reg_address));
    }

    [Fact]
    public void LO2VcoCalibrationWritesTableThatCompensates()
    {
        string calcsv = Csv("Analyzer_LOcaldata.csv");
        try
        {
            analyzer.Write_Data("00000002", analyzer.Status_Reg_address);
            analyzer.LO2_PLL_Calibration();

            Downconverter_LO_CSV_RW table = new Downconverter_LO_CSV_RW();
            table.readcaldata(calcsv);
            Assert.Equal(31, table.outputfreq.Length);
            Assert.Equal(1500, table.outputfreq[0]);
            Assert.Equal(3000, table.outputfreq[30]);
            // 0xA0000000 is above int.MaxValue, so the stored int is its negative two's-complement
            // form, hence unchecked.
            Assert.Equal(unchecked((int)0xA0000000), table.freq_comp[0]);

            // Overwriting every point with 0x12 gives a known table for LO2_VCO_AutoCAL_SW, with
            // slot 8 cleared first.
            for (int i = 0; i < table.freq_comp.Length; i++)
                table.freq_comp[i] = 0x12;
            table.writedata(calcsv);
            Register_Analyzer.LO2_PLL_value[8] = 0;
            analyzer.LO2_VCO_AutoCAL_SW();
            Assert.Equal(0x1400508Cu, Reg(analyzer.LO2_PLL_address));

            Register_Analyzer.LO2_PLL_value[0] = 2100;
            StringWriter writes = new StringWriter();
            TextWriter stdout = Console.Out;
            Console.SetOut(writes);
            try { analyzer.LO2_PLL_Output_set(); }
            finally { Console.SetOut(stdout); }
            Assert.Contains("CS3 W 0D 0A002400", writes.ToString());
        }
        finally
        {
            // The calibration created this file, so it is removed whatever the outcome.
            File.Delete(calcsv);
        }
    }

    [Fact]
    public void AT2TableOfTheBoardIsUsedAndCalibrated()
    {
        string calcsv = Csv("DNCAT2_Cannon20.csv");
        // The board table is used by other tests too; its text is saved here and written back in
        // the finally block.
        string saved = File.ReadAllText(calcsv);
        try
        {
            Downconverter_LO2_AT2_Comp table = new Downconverter_LO2_AT2_Comp();
            table.readcaldata(calcsv);
            // Setting every point to 3 makes the AT2 of 3 below prove that Cannon25 read this
            // edited file.
            for (int i = 0; i < table.freq_comp.Length; i++)
                table.freq_comp[i] = 3;
            table.writedata(calcsv);

            analyzer.DNCBoardVersion = Register_Analyzer.BoardVersion.Cannon25;
            analyzer.VCOfreq_to_AT2_cal_data_read();
            Register_Analyzer.LO2_PLL_value[0] = 2100;
            analyzer.VCOfreq_to_AT2();
            Assert.Equal(3, analyzer.AT2);

            // VCOlevelCalibration reads status 1 and ABUS value 0x9333 from the debug board;
            // afterwards the table entries read 16 and AT2 is marked calibrated.
            debug.Write_Data("00000001", debug.Status_Reg_address);
            debug.Write_Data("00009333", debug.ABUS_Value_address);
            Assert.True(analyzer.VCOlevelCalibration());

            table.readcaldata(calcsv);
            Assert.Equal(16, table.freq_comp[0]);
            Assert.Equal(16, table.freq_comp[100]);
            Assert.True(analyzer.AT2Calibratedflag);
        }
        finally
        {
            File.WriteAllText(calcsv, saved);
        }
    }

    [Fact]
    public void ReferenceStateAndTrigger()
    {
        analyzer.ReferenceStateSet();
        Assert.Equal(0x239800u, Reg(analyzer.RfAtten_address));
        Assert.Equal(0x8FE9D4u, Reg(analyzer.RfControl_address));

        analyzer.StepCal_Select_Num = 1;
        analyzer.CAL_CLK_EN_Num = 1;
        analyzer.RfCalPeriod_Write();
        Assert.Equal(3u, Reg(analyzer.RfCalPeriod_address));

        analyzer.Send_Trigger();
        Assert.Equal(1u, Reg(analyzer.Command_Reg_address));
    }

    [Fact]
    public void DacValuesAndTriggerOut()
    {
        try
        {
            analyzer.DAC_Initial();
            Assert.Equal(0x30000Fu, Reg(analyzer.DAC_RAM_address));
            Register_Analyzer.DAC_value[2] = 0x1234;
            // DAC_value[2] of 0x1234 becomes the word 0x1A1234.
            analyzer.DAC_Write(2);
            Assert.Equal(0x1A1234u, Reg(analyzer.DAC_RAM_address));

            // The trigger DAC gets the same initial word on its own address, while DAC RAM keeps
            // 0x1A1234.
            analyzer.RfTriggerDac_Initial();
            Assert.Equal(0x30000Fu, Reg(analyzer.RFTriggerDac_address));
            Assert.Equal(0x1A1234u, Reg(analyzer.DAC_RAM_address));
            Register_Analyzer.RfTriggerDacValue[1] = 0x55;
            analyzer.RfTriggerDac_Write();
            Assert.Equal(0x55u, Reg(analyzer.RFTriggerDac_address));

            // Status 0x10 reads as trigger out 1 and 0x0F as 0, so the 0x10 bit decides it, not
            // the low four bits.
            analyzer.Write_Data("00000010", analyzer.Status_Reg_address);
            Assert.Equal(1, analyzer.RfTriggerOut_read());
            analyzer.Write_Data("0000000F", analyzer.Status_Reg_address);
            Assert.Equal(0, analyzer.RfTriggerOut_read());
        }
        finally
        {
            // DAC_value and RfTriggerDacValue are static and would otherwise carry into later
            // tests.
            Register_Analyzer.DAC_value[2] = 0;
            Register_Analyzer.RfTriggerDacValue[1] = 0;
        }
    }

    [Fact]
    public void AbusReadsVoltsThroughDebugBoard()
    {
        // With the debug board's status and ABUS value preset, ABUS_Read reports 0x9000 on channel
        // 3 as 1.250 V.
        debug.Write_Data("00000001", debug.Status_Reg_address);
        debug.Write_Data("00009000", debug.ABUS_Value_address);
        Register_Analyzer.ABUS_Select = 3;

        Assert.Equal("    1.250 V", analyzer.ABUS_Read());
        Assert.Equal(0x275u, Reg(analyzer.ABUS_Control_address));
        Assert.Equal("00000001", debug.Read_Data(debug.Command_Reg_address));
    }
}
