/*
 * Each test checks one rule of Register_Analyzer: band-plan edges, refusals outside the frequency
 * range, switch and filter bands per board version, register packing and the lookups of the two
 * compensation tables. Tune follows the order of a real tuning: board version, input frequency,
 * switch selection, then LO2.
 */
using System;
using Agilent.NPIM943X.Downconverter;
using Xunit;
using static Agilent.NPIM943X.Downconverter.Register_Analyzer;

// The rules and error paths that the jobs rest on.
public class RuleTests : AnalyzerTestBase
{
    void Tune(BoardVersion version, decimal freq)
    {
        analyzer.DNCBoardVersion = version;
        analyzer.inputfreq = freq;
        analyzer.InputFreq_to_Channelswitch();
        analyzer.InputFreq_to_VCOfreq();
    }

    /// <summary>
    /// Rows sit on both sides of an edge: on Beagle20, 2110 MHz puts LO2 300 above the input (2410)
    /// and 2111 puts it 300 below (1811); on Cannon25, 3000 gives 4400 and 3001 gives 1001.
    /// </summary>
    [Theory]
    [InlineData(BoardVersion.Beagle20, 10, 1410, 300)]
    [InlineData(BoardVersion.Beagle20, 2110, 2410, 300)]
    [InlineData(BoardVersion.Beagle20, 2111, 1811, 300)]
    [InlineData(BoardVersion.Beagle20, 6100, 1000, 300)]
    [InlineData(BoardVersion.Beagle22, 599, 1999, 300)]
    [InlineData(BoardVersion.Beagle22, 600, 860, 260)]
    [InlineData(BoardVersion.Beagle22, 4500, 2000, 300)]
    [InlineData(BoardVersion.Cannon20, 230, 2230, 300)]
    [InlineData(BoardVersion.Cannon20, 231, 1631, 300)]
    [InlineData(BoardVersion.Cannon20, 6000, 1100, 300)]
    [InlineData(BoardVersion.Cannon25, 3000, 4400, 300)]
    [InlineData(BoardVersion.Cannon25, 3001, 1001, 300)]
    public void BandPlanEdgesGiveTheBandsLO2AndIF(BoardVersion version, int freq, int vco, double cf)
    {
        // Beagle22 at 600 MHz is the one row with a 260 MHz IF, LO2 then being 600 + 260 = 860.
        Tune(version, freq);

        Assert.Equal(vco, Register_Analyzer.LO2_PLL_value[0]);
        Assert.Equal(cf, analyzer.CFoutputFreq);
    }

    [Theory]
    [InlineData(BoardVersion.Beagle20, 9.9)]
    [InlineData(BoardVersion.Beagle22, 6100.1)]
    [InlineData(BoardVersion.Cannon20, 6000.1)]
    [InlineData(BoardVersion.Cannon25, 6000.1)]
    public void FrequencyOutOfRangeIsRefused(BoardVersion version, double freq)
    {
        // Only the plain Exception type with this exact message passes; each value lies just
        // outside its board's range, e.g. 9.9 on Beagle20, whose lowest row above is 10.
        Exception ex = Assert.Throws<Exception>(() => Tune(version, (decimal)freq));
        Assert.Equal("Input frequency Out of range", ex.Message);
    }

    /// <summary>
    /// At 5800 MHz on Beagle22 the WLAN flag changes SW_6 from 1 to 0 and pre-selector 3/4 from 3
    /// to 2, and the RF control word with them.
    /// </summary>
    [Theory]
    [InlineData(false, 1, 3, 0x281919u)]
    [InlineData(true, 0, 2, 0x281991u)]
    public void Beagle22WlanSpecialBandTakesItsOwnSwitchPath(bool wlan, int sw6, int preSel34, uint rfControl)
    {
        analyzer.IsWLAN11ACSpecial = wlan;
        Tune(BoardVersion.Beagle22, 5800);

        Assert.Equal(sw6, analyzer.SW_6_Num);
        Assert.Equal(preSel34, analyzer.PRE_SEL_3_4_Num);
        Assert.Equal(rfControl, Reg(analyzer.RfControl_address));
    }

    [Theory]
    [InlineData(2, 325)]
    [InlineData(3, 275)]
    [InlineData(1, 300)]
    public void CannonSecondIFFollowsIFSelection(int ifSel, double cf)
    {
        // InputFreq_to_Channelswitch is skipped, so the IF selections set below stay as set.
        analyzer.DNCBoardVersion = BoardVersion.Cannon20;
        analyzer.IF_SEL_1_2_Num = ifSel;
        analyzer.IF_SEL_3_4_Num = ifSel;
        analyzer.inputfreq = 2400;
        analyzer.InputFreq_to_VCOfreq();

        Assert.Equal(cf, analyzer.CFoutputFreq);
        // LO2 sits the IF below the input, e.g. selection 2 gives 2400 - 325 = 2075.
        Assert.Equal(2400 - (decimal)cf, Register_Analyzer.LO2_PLL_value[0]);
    }

    [Fact]
    public void CannonLOTuningModeMovesLO2OffTheCombAndSetsLO1()
    {
        // With tuning mode on, LO2 moves 2.5 MHz above the 2100 of plain tuning to 2102.5 and the
        // IF drops to 297.5; LO1, cleared first, becomes 3400 and its register is written.
        analyzer.DNCBoardVersion = BoardVersion.Cannon20;
        analyzer.LOTuningMode = true;
        Register_Analyzer.LO1_value[0] = 0;
        analyzer.inputfreq = 2400;
        analyzer.InputFreq_to_VCOfreq();

        Assert.Equal(2102.5m, Register_Analyzer.LO2_PLL_value[0]);
        Assert.Equal(297.5, analyzer.CFoutputFreq);
        Assert.Equal(3400m, Register_Analyzer.LO1_value[0]);
        Assert.Equal(0x08000000u, Reg(analyzer.LO1_RAM_address));
    }

    [Fact]
    public void LOTuningModeOnConnectedBeagleParksLO1At6800()
    {
        // Initialisation comes first; then the mode setter parks LO1 at 6800 while LO2 keeps 2100.
        analyzer.Ininitial_Analyzer();
        analyzer.inputfreq = 2400;
        analyzer.LOTuningMode = true;

        Assert.Equal(6800m, Register_Analyzer.LO1_value[0]);
        Assert.Equal(2100m, Register_Analyzer.LO2_PLL_value[0]);
    }

    [Fact]
    public void IsBealge22HWSelectsBeagle22AndLoadsItsTable()
    {
        // Clearing the table makes the length check prove the setter reloaded it.
        Register_Analyzer.myLO_to_AT2.outputfreq = null;
        analyzer.IsBealge22HW = true;

        Assert.Equal(119, Register_Analyzer.myLO_to_AT2.outputfreq.Length);
        Assert.Equal(BoardVersion.Beagle22, analyzer.DNCBoardVersion);
        analyzer.IsBealge22HW = false;
        Assert.Equal(BoardVersion.Beagle20, analyzer.DNCBoardVersion);
    }

    [Fact]
    public void RfAttenPacksItsFields()
    {
        // AT1 3, AT3 5 and AT27 2 pack with the other fields into the one word 0x113865.
        analyzer.AT1 = 3;
        analyzer.AT3 = 5;
        analyzer.AT27 = 2;
        analyzer.RfAtten_Write();

        Assert.Equal(0x113865u, Reg(analyzer.RfAtten_address));
    }

    [Fact]
    public void CannonRfControlCarriesTheSecondIFFilter()
    {
        analyzer.DNCBoardVersion = BoardVersion.Cannon20;
        analyzer.RfControl_Write();

        Assert.Equal(0x88FE9D4u, Reg(analyzer.RfControl_address));
    }

    [Theory]
    [InlineData(15.25)]
    [InlineData(32)]
    [InlineData(-0.5)]
    public void AT2OffStepOrOutOfRangeThrows(double at2)
    {
        // 15.25 is off step, 32 above the range and -0.5 below it; RfControl_Write throws the
        // plain Exception for each.
        analyzer.AT2 = at2;
        Assert.Throws<Exception>(() => analyzer.RfControl_Write());
    }

    [Theory]
    [InlineData(false, 0u)]
    [InlineData(true, 1u)]
    public void TriggerModeResetsTheCommandRegister(bool trigger, uint command)
    {
        // In instant mode the command register reads 0 after an LO1 register step, in trigger mode
        // 1.
        analyzer.TriggerOrInstantMode = trigger;
        analyzer.LO1_R_Register_set();

        Assert.Equal(command, Reg(analyzer.Command_Reg_address));
    }

    /// <summary>
    /// The charge pump is 100 at 1600, 120 at 1000, 110 at 3500 and 127 at 40; among these rows
    /// only 40 MHz changes the fractional word, to 0x09333334.
    /// </summary>
    [Theory]
    [InlineData(1600, 100, 0x08000000u)]
    [InlineData(1000, 120, 0x08000000u)]
    [InlineData(3500, 110, 0x08000000u)]
    [InlineData(40, 127, 0x09333334u)]
    public void LO2DividerAndChargePumpBands(int fvco, int chargePump, uint frac)
    {
        analyzer.AT2Calibratedflag = false;
        Register_Analyzer.LO2_PLL_value[0] = fvco;
        analyzer.LO2_PLL_Output_set();

        Assert.Equal(chargePump, Register_Analyzer.LO2_PLL_value[3]);
        Assert.Equal(frac, Reg(analyzer.LO2_PLL_address));
    }

    /// <summary>
    /// Beagle20 switches to filter 3 at 2200 while Cannon20 still uses filter 2 there and reaches 3
    /// by 3000.
    /// </summary>
    [Theory]
    [InlineData(BoardVersion.Beagle20, 799, 0)]
    [InlineData(BoardVersion.Beagle20, 2199, 2)]
    [InlineData(BoardVersion.Beagle20, 2200, 3)]
    [InlineData(BoardVersion.Cannon20, 599, 0)]
    [InlineData(BoardVersion.Cannon20, 2200, 2)]
    [InlineData(BoardVersion.Cannon20, 3000, 3)]
    public void LO2FilterBandsPerBoard(BoardVersion version, int vco, int filter)
    {
        analyzer.DNCBoardVersion = version;
        analyzer.VCOfreq_to_SW_2LO_Filter(vco);

        Assert.Equal(filter, analyzer.SW_2LO_Filter_Num);
    }

    /// <summary>
    /// Builds a table with a point every 50 MHz from start to end, the compensation equal to the
    /// index: 1500 to 3000 gives (3000 - 1500) / 50 + 1 = 31 points.
    /// </summary>
    static Downconverter_LO_CSV_RW LOTable(int start, int end)
    {
        Downconverter_LO_CSV_RW table = new Downconverter_LO_CSV_RW();
        int n = (end - start) / 50 + 1;
        table.outputfreq = new int[n];
        table.freq_comp = new int[n];
        for (int i = 0; i < n; i++)
        {
            table.outputfreq[i] = start + 50 * i;
            table.freq_comp[i] = i;
        }
        return table;
    }

    [Fact]
    public void LOCompensationTakesTheNearestPointAndRefusesOutside()
    {
        // 1524 is 24 from 1500 and 26 from 1550, so it takes point 0; 1525 lies midway and takes
        // point 1, so ties go to the higher point. Below the first point or above the last, it
        // throws.
        Downconverter_LO_CSV_RW table = LOTable(1500, 3000);
        Assert.Equal(0, table.compensation(1524));
        Assert.Equal(1, table.compensation(1525));
        Assert.Throws<Exception>(() => table.compensation(1499));
        Assert.Throws<Exception>(() => table.compensation(3001));
        Assert.Throws<Exception>(() => LOTable(1500, 2000).compensation(2500));
    }

    [Fact]
    public void AT2TableWrittenReadsBackAndStepsDown()
    {
        string calcsv = Csv("AT2_roundtrip.csv");
        Downconverter_LO2_AT2_Comp table = new Downconverter_LO2_AT2_Comp();
        table.outputfreq = new double[] { 200, 250, 6100 };
        table.freq_comp = new double[] { 15.5, 7, 2 };
        table.vcoatt = new double[] { 3, 6, 9 };
        table.abuslowlimit = new double[] { 1.25, 1, 1 };
        table.abushighlimit = new double[] { 2, 2, 2.75 };
        try
        {
            table.writedata(calcsv);
            table = new Downconverter_LO2_AT2_Comp();
            table.readcaldata(calcsv);
        }
        finally
        {
            System.IO.File.Delete(calcsv);
        }

        Assert.Equal(new double[] { 200, 250, 6100 }, table.outputfreq);
        Assert.Equal(1.25, table.abuslowlimit[0]);
        Assert.Equal(2.75, table.abushighlimit[2]);
        // Lookup steps down to the nearest point at or below: 249 takes the 200 point's 15.5, 250
        // its own 7, and vcoatt at 260 the 250 point's 6; below the first or above the last point
        // throws.
        Assert.Equal(15.5, table.compensation(249));
        Assert.Equal(7, table.compensation(250));
        Assert.Equal(2, table.compensation(6100));
        Assert.Equal(6, table.vcoattcompensation(250));
        Assert.Equal(6, table.vcoattcompensation(260));
        Assert.Throws<Exception>(() => table.compensation(199));
        Assert.Throws<Exception>(() => table.vcoattcompensation(6101));
    }

    [Theory]
    [InlineData(3, 0x275u, "    1.250 V")]
    [InlineData(16, 0x415u, "   75.000 Degree")]
    [InlineData(39, 0x1Fu, "   75.000 Degree")]
    public void AbusChannelsSelectMuxAndUnit(int channel, uint control, string reading)
    {
        // ABUS value 0x9000 reads as 1.250 V on channel 3 and as 75.000 Degree on 16 and 39, each
        // channel with its own control word.
        debug.Write_Data("00000001", debug.Status_Reg_address);
        debug.Write_Data("00009000", debug.ABUS_Value_address);
        Register_Analyzer.ABUS_Select = channel;

        Assert.Equal(reading, analyzer.ABUS_Read());
        Assert.Equal(control, Reg(analyzer.ABUS_Control_address));
    }
}
