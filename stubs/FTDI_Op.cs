// Stand-in for the maker's FTDI USB-to-SPI adapter driver and the boards behind it (a device, not rebuilt here).
// It keeps the value last written to each register, per chip select, answers reads with it (0 where nothing
// was written) and prints one line per write. See README.md.
using System;
using System.Collections.Generic;

namespace Agilent.NPITestbase.FTDIoperation
{
    public class FTDI_Op
    {
        private readonly Dictionary<int, uint> registers = new Dictionary<int, uint>();

        public int Init_FDTIDevice(int channel, int index)
        {
            return 1;
        }

        public void FDTI_close()
        {
            registers.Clear();
        }

        public void FDTI_close(bool bCatchException)
        {
            FDTI_close();
        }

        // Write frame: start bit, 3 clocks, 6-bit address, R/W flag, 32-bit value, 3 clocks, most significant byte first.
        public void Send_data(int bitLength, byte[] buffer, int msbFirst, int clockEdge, int csPolarity, int chipSelect)
        {
            ulong frame = 0;
            foreach (byte b in buffer)
                frame = (frame << 8) | b;
            int address = (int)(frame >> 36) & 0x3F;
            uint value = (uint)(frame >> 3);
            registers[(chipSelect << 8) | address] = value;
            Console.WriteLine("CS{0} W {1:X2} {2:X8}", chipSelect, address, value);
        }

        // Read frame: start bit, 3 clocks, 6-bit address, R/W flag, 3 clocks; answers readBitLength / 8 bytes.
        public byte[] Read_data(int bitLength, byte[] buffer, int readBitLength, int msbFirst, int ve, int cs, int clockEdge, int chipSelect)
        {
            int address = (((buffer[0] << 8) | buffer[1]) >> 4) & 0x3F;
            uint value;
            registers.TryGetValue((chipSelect << 8) | address, out value);
            byte[] answer = new byte[readBitLength / 8];
            for (int i = 0; i < answer.Length; i++)
                answer[answer.Length - i - 1] = (byte)(value >> (i * 8));
            return answer;
        }
    }
}
