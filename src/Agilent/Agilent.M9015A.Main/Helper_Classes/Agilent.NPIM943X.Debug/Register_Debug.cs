/*
 * Builds register read and write frames for the debug board and sends them through one FTDI
 * adapter shared by all instances. Both public methods build their frame with
 * String_To_DataBuffer, using frame constants from Register_Analyzer.
 */
using System;
using Agilent.NPITestbase.FTDIoperation;
using static Agilent.NPIM943X.Downconverter.Register_Analyzer;

namespace Agilent.NPIM943X.Debug
{
    /// <summary>
    /// Registers of the debug board: the same register frame as Register_Analyzer,
    /// through the same FTDI adapter, on the debug board's own chip select.
    /// </summary>
    public class Register_Debug
    {
        public const int DEBUG_BOARD_CS = 0;
        public static FTDI_Op myFTDI = new FTDI_Op();
        public int Board_Control_address = 0x01;
        public int Debug_ABUS_address = 0x22;
        public int Command_Reg_address = 0x2C;
        public int Status_Reg_address = 0x2D;
        public int ABUS_Value_address = 0x30;

        public int Write_Data(string DataBuffer_string, int Register_Address)
        {
            byte[] DataBuffer = String_To_DataBuffer(DataBuffer_string, Register_Address, WRITE_Flag);
            myFTDI.Send_data(DATABUFFER_BIT_LENGTH, DataBuffer, 1, 1, 0, DEBUG_BOARD_CS);
            return 1;
        }
        public string Read_Data(int Register_Address)
        {
            string DataBuffer_string_return = "";
            byte[] DataBuffer = String_To_DataBuffer("", Register_Address, READ_Flag);
            byte[] DataBuffer_return = myFTDI.Read_data(READ_BIT_LENGTH, DataBuffer, REGISTER_BYTE_LENGTH * 8, 1, VE, CS, 1, DEBUG_BOARD_CS);
            if (DataBuffer_return != null)
            {
                foreach (byte b in DataBuffer_return)
                {
                    // Each byte becomes two uppercase hex digits, so bytes 0x0A, 0xFF read as
                    // "0AFF"; a null reply gives an empty string.
                    DataBuffer_string_return += b.ToString("X2");
                }
            }
            return DataBuffer_string_return;
        }
        private byte[] String_To_DataBuffer(string DataBuffer_string, int Register_Address, int Read_Write_Flag)
        {
            // Sets one bit just above the ADDED_CLOCK plus address bit positions, and the address
            // and read/write flag are then shifted in below it.
            long temp = 1L << (ADDED_CLOCK + REGISTER_ADDRESS_BIT_LENGTH);
            temp = ((temp + Register_Address) << READ_WRITE_Flag_BIT_LENGTH) + Read_Write_Flag;
            int length = REGISTER_BYTE_LENGTH / 2;
            if (Read_Write_Flag == WRITE_Flag)
            {
                // For writes, the hex string (e.g. "0A1B" gives 0x0A1B) fills the low
                // REGISTER_BYTE_LENGTH*8 bits, and the frame grows to DATABUFFER_BYTE_LENGTH
                // bytes.
                temp = (temp << REGISTER_BYTE_LENGTH * 8) + Convert.ToInt64(DataBuffer_string, 16);
                length = DATABUFFER_BYTE_LENGTH;
            }
            temp <<= 3;
            byte[] DataBuffer = new byte[length];
            for (int i = 0; i < length; i++)
            {
                // Stores the low length bytes most significant first, e.g. length 2 and temp
                // 0x1234 give {0x12, 0x34}; higher bits are dropped.
                DataBuffer[length - i - 1] = (byte)(temp >> (i * 8));
            }
            return DataBuffer;
        }
    }
}
