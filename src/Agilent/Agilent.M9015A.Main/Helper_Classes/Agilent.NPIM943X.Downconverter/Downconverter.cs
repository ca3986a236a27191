/*
 * Loads, saves and looks up downconverter LO compensation tables kept in CSV files.
 * Downconverter_LO2_AT2_Comp holds five parallel arrays indexed by row. Its readcaldata fills them
 * from a file with a header row, and writedata writes them back. Its compensation and
 * vcoattcompensation search outputfreq for the tabulated frequency at or below the input.
 * Downconverter_LO_CSV_RW keeps two integer arrays plus a sweep range; readcaldata must run before
 * compensation, which rounds to the nearest entry of an evenly spaced table.
 */
using System;
using Agilent.NPITestbase.CSVreadwrite;
using Agilent.NPITestbase.FTDIoperation;
using Agilent.NPIM943X.Debug;
using System.IO;
using System.Data;





namespace Agilent.NPIM943X.Downconverter
{
    /// <summary>
    /// File Name           : Downconverter_LO2_AT2_Comp.cs
    /// Document Number     : 
    /// Revision Number     : 1.00
    /// Description         : LO2S2P补偿，AT2是LO2的一个参考值，在某一频率时候的输出值
    /// </summary> 
    public class Downconverter_LO2_AT2_Comp
    {
        /// <summary>
        /// Parallel arrays: index i of each one describes the same CSV row, so all five must keep
        /// equal length, and outputfreq must be sorted ascending for the binary searches below.
        /// </summary>
        public double[] outputfreq;
        public double[] freq_comp;
        public double[] vcoatt;
        public double[] abuslowlimit;
        public double[] abushighlimit;

        /// <summary>
        /// Bounds checked by both lookups before searching; in compensation, an input exactly equal
        /// to either bound returns the first or last table entry directly.
        /// </summary>
        double startfreq = 200;
        double endfreq = 6100;
        double freqstep = 50;

        public Downconverter_LO2_AT2_Comp()
        {
            

        }

        public void readcaldata(string filename)
        {
            CsvStreamReader csv = new CsvStreamReader();
            csv.FileName = filename;
            if (csv.RowCount == 0 || csv.ColCount == 0)
            {
                throw new Exception("CSV文件无数据");
            }

            // The first CSV row is a header, so the arrays hold one entry fewer than RowCount, and
            // the loop reads CSV rows 2 through RowCount, columns 1 to 5, into array slots 0
            // onward.
            outputfreq = new double[csv.RowCount - 1];
            freq_comp = new double[csv.RowCount - 1];
            vcoatt = new double[csv.RowCount - 1];
            abuslowlimit = new double[csv.RowCount - 1];
            abushighlimit = new double[csv.RowCount - 1];
            for (int i = 1; i < csv.RowCount; i++)
            {
                outputfreq[i - 1] = Convert.ToDouble(csv[i + 1, 1]);
                freq_comp[i - 1] = Convert.ToDouble(csv[i + 1, 2]);
                vcoatt[i - 1] = Convert.ToDouble(csv[i + 1, 3]);
                abuslowlimit[i - 1] = Convert.ToDouble(csv[i + 1, 4]);
                abushighlimit[i - 1] = Convert.ToDouble(csv[i + 1, 5]);
            }
            
        }
        public void writedata( string filename)
        {
            CsvStreamWriter csv = new CsvStreamWriter();
            csv.FileName = filename;

            DataTable datatable = new DataTable();
            datatable.Columns.Add("VCOfreq(MHz)");
            datatable.Columns.Add("AT2(dB)");
            datatable.Columns.Add("VCOATT(dB)");
            datatable.Columns.Add("AbusLowlimit(V)");
            datatable.Columns.Add("AbusHighlimit(V)");

            // Row 0 holds the column names as text, so data rows start at table row 1, one above
            // their array index.
            datatable.Rows.Add();
            datatable.Rows[0][0] = "VCOfreq(MHz)";
            datatable.Rows[0][1] = "AT2(dB)";
            datatable.Rows[0][2] = "VCOATT(dB)";
            datatable.Rows[0][3] = "AbusLowlimit(V)";
            datatable.Rows[0][4] = "AbusHighlimit(V)";

            for (int i = 1; i <= outputfreq.Length; i++)
            {
                datatable.Rows.Add();
                datatable.Rows[i][0] = outputfreq[i - 1];
                datatable.Rows[i][1] = freq_comp[i - 1];
                datatable.Rows[i][2] = vcoatt[i - 1];
                datatable.Rows[i][3] = abuslowlimit[i - 1];
                datatable.Rows[i][4] = abushighlimit[i - 1];
            }
            csv.AddData(datatable, 1);
            csv.Save();
        }

        public double  compensation(double freq)
        {
            int low, high,mid;
            double temp;
            low = 0;
            high = outputfreq.Length - 1;
            mid = 0;
            if (freq > endfreq || freq < startfreq)
            {
                throw new Exception("Compensated input frequency error, should be in 200-3000MHz");
            }
            else if (freq == startfreq)
                return freq_comp[0];
            else if (freq == endfreq)
                return freq_comp[outputfreq.Length - 1];
            else
            {
                // Binary search for an exact match; when none exists the loop ends with low past
                // high and mid left at the last probed position.
                while (low <= high)
                {
                    mid = (low + high) / 2;
                    if (freq == outputfreq[mid])
                        break;
                    else if (freq < outputfreq[mid])
                        high = mid - 1;
                    else
                        low = mid + 1;
                }
                // Stepping back one when the last probe lies above freq yields the entry at or
                // below freq, without interpolation. Example with outputfreq 200, 250, 300 and
                // freq 260: probes 250, then 300, ends with mid 2, and since 260 < 300 it returns
                // freq_comp[1].
                if (freq < outputfreq[mid])
                    temp = freq_comp[mid - 1];
                else
                    temp = freq_comp[mid];
                return temp;
            }
        }

        public double vcoattcompensation(double freq)
        {
            int  low, high, mid;
            low = 0;
            high = outputfreq.Length - 1;
            mid = 0;
            if (freq > endfreq || freq < startfreq)
            {
                throw new Exception("Compensated input frequency error, should be in 200-3000MHz");
            }
            // Same floor search as compensation, but without the endpoint shortcuts, returning the
            // VCO attenuation for the tabulated frequency at or below freq.
            while (low <= high)
            {
                mid = (low + high) / 2;
                if (freq == outputfreq[mid])
                    break;
                else if (freq < outputfreq[mid])
                    high = mid - 1;
                else
                    low = mid + 1;
            }
            if (freq < outputfreq[mid])
                mid = mid - 1;
            return vcoatt[mid];

        }
    }

    /// <summary>
    /// File Name           : Downconverter_LO_CSV_RW.cs
    /// Document Number     : 
    /// Revision Number     : 3.00
    /// Description         : read/write csv data for downconverter test LO补偿一样
    /// </summary>
    public class Downconverter_LO_CSV_RW
    {
        public Int32[] outputfreq;
        public Int32[] freq_comp;

        /// <summary>
        /// Defaults stay in place until readtestsetting replaces them with row 2, columns 1 to 3,
        /// of a settings file.
        /// </summary>
        public double startfreq = 0;
        public double endfreq = 1;
        public double freqstep = 1;

        public Downconverter_LO_CSV_RW()
        {

        }
        public void readtestsetting(string filename)
        {
            CsvStreamReader csv = new CsvStreamReader();
            csv.FileName = filename;
            if (csv.RowCount == 0 || csv.ColCount == 0)
            {
                throw new Exception("CSV文件无数据");
            }

            startfreq = Convert.ToDouble(csv[2, 1]);
            endfreq = Convert.ToDouble(csv[2, 2]);
            freqstep = Convert.ToDouble(csv[2, 3]);

        }
        public void readcaldata(string filename)
        {
            CsvStreamReader csv = new CsvStreamReader();
            csv.FileName = filename;
            if (csv.RowCount == 0 || csv.ColCount == 0)
            {
                throw new Exception("CSV文件无数据");
            }


            // No header row is skipped here: CSV rows 1 to RowCount fill array slots 0 to
            // RowCount-1, and every value must parse as an integer.
            outputfreq = new Int32[csv.RowCount];
            freq_comp = new Int32[csv.RowCount];
            for (int i = 0; i < csv.RowCount; i++)
            {
                outputfreq[i] = Convert.ToInt32(csv[i + 1, 1]);
                freq_comp[i] = Convert.ToInt32(csv[i + 1, 2]);
            }
        }
        public void writedata( string filename)
        {
            CsvStreamWriter csv = new CsvStreamWriter();
            csv.FileName = filename;

            DataTable datatable = new DataTable();
            datatable.Columns.Add("Central Freq");
            datatable.Columns.Add("Compensation data");
            // Unlike the other writer, no header row is put into the table, so data start at table
            // row 0.
            for (int i = 0; i < outputfreq.Length; i++)
            {
                datatable.Rows.Add();
                datatable.Rows[i][0] = outputfreq[i];
                datatable.Rows[i][1] = freq_comp[i];
            }

            csv.AddData(datatable, 1);
            csv.Save();
        }

        public Int32 compensation(double freq)
        {
            Int32 temp=0;
            if (freq > 3000 || freq < 1500)
            {
                throw new Exception("补偿数据的输入频率出错，需要在1500-3000MHz");
            }

            // Average spacing is derived only from the first and last entries and the count, so
            // the lookup below is correct only when the table is evenly spaced.
            double Freqstep = (outputfreq[outputfreq.Length-1] - outputfreq[0]) / (double)(outputfreq.Length-1);
            // A zero spacing means the first and last frequencies are equal, and the index
            // division below cannot be used.
            if (Freqstep == 0)
                throw new Exception("补偿数据的出错，无数据或着只有1个频点数据");
            // Adding 0.5 before the integer cast rounds to the nearest entry. With a table from
            // 1500 to 3000 in steps of 50 (31 entries, spacing 50), freq 1520 gives 0.9 and index
            // 0, while freq 1530 gives 1.1 and index 1, the 1550 entry.
            double index =(freq- outputfreq[0])/Freqstep+0.5;
            temp=(Int32)index;
            // Rejects inputs inside 1500 to 3000 that still map past either end of a narrower
            // table.
            if (temp >= outputfreq.Length || temp < 0)
                throw new Exception("CSV文件LO补偿数据出错");
            return freq_comp[temp];
        }
    }
}
