    /*
     * Drives the board's register map through the shared myFTDI link. Every hardware access is a
     * hex word sent to a six-bit register address: Write_Data and Read_Data pack the address, a
     * read/write flag and the data into a byte frame. Higher-level methods turn field state into
     * packed register words for RF attenuation, RF control, the two LOs, the DACs and the analog
     * bus. Field state here means index fields into small lookup arrays, attenuation values, and
     * the static LO1_value and LO2_PLL_value arrays. An input frequency goes through BandCheck to
     * a band number; InputFreq_to_Channelswitch then sets the switch paths, and
     * InputFreq_to_VCOfreq computes and sends LO frequencies, which re-derive AT2, the LO2 filter
     * and the charge-pump settings. Ininitial_Analyzer opens the link and runs the power-up and
     * programming order that the other methods rely on.
     */
    using System;
    using System.IO;
    using System.Threading;
    using System.Windows.Forms;
    using Agilent.NPIM943X.Debug;
    using Agilent.NPIM943X.Downconverter;
    using Agilent.NPITestbase.FTDIoperation;

    namespace Agilent.NPIM943X.Downconverter
    {
        /// <summary>
        /// Holds a software image of the board's registers. Most settings live in public fields and
        /// reach the hardware only when one of the *_Write or *_set methods packs and sends them,
        /// so changing a field alone sends nothing. Several members are static: the LO values, DAC
        /// values, AT2 compensation table and myFTDI link are shared by all instances.
        /// </summary>
        [Serializable()]
        public class Register_Analyzer
        {    
            /// <summary>
            /// DNC board version enum
            /// </summary> 
            public enum BoardVersion
            {
                /// <summary>
                /// The board version picks the band limits in BandCheck, the frequency plans, the
                /// switch tables and the LO2 register table. It also sets the LO2 filter
                /// thresholds, decides whether IF2ndFilter is packed into RF control, and chooses
                /// which AT2 compensation CSV is loaded.
                /// </summary>
                Beagle20,
                Beagle22,
                Cannon20,
                Cannon25
            }
            /// <summary>
            /// The Maximum number of controls
            /// </summary> 
            public const int MAX_CONTROLS_NUM = 100;
            
            /// <summary>
            /// Read_Data passes VE and CS to myFTDI.Read_data. String_To_DataBuffer shifts its
            /// leading 1 bit left by ADDED_CLOCK before the address goes in.
            /// </summary>
            public const int MSB = 1;
            public const int CS = 0;
            public const int VE = 1;
            public const int ADDED_CLOCK = 3;
            public const int CLK = 4;
            public const int SPI_Analyzer = 0;
            public const int OPEN_PORT = 0;
            /// <summary>
            /// The data field is this many bytes wide, so a write accepts at most eight hex digits,
            /// and Read_Data passes 4 * 8 = 32 to myFTDI.Read_data.
            /// </summary>
            public const int REGISTER_BYTE_LENGTH = 4;
            /// <summary>
            /// A write frame is 6 bytes (48 bits), of which String_To_DataBuffer fills the low 46.
            /// DATABUFFER_BIT_LENGTH (45) and READ_BIT_LENGTH (13) are the bit counts handed to the
            /// link with each write and each read.
            /// </summary>
            public const int DATABUFFER_BYTE_LENGTH = 6;
            public const int DATABUFFER_BIT_LENGTH = 45;
            public const int READ_BIT_LENGTH = 13;
            /// <summary>
            /// The register address takes six bits of the frame, so every *_address field below
            /// must stay within 0x00–0x3F. A larger value would add into the bits above it.
            /// </summary>
            public const int REGISTER_ADDRESS_BIT_LENGTH = 6;
            public const int READ_WRITE_Flag_BIT_LENGTH = 1;
            /// <summary>
            /// The single bit after the address: Write_Data sends 0 and Read_Data sends 1.
            /// </summary>
            public const int WRITE_Flag = 0;
            public const int READ_Flag = 1;
            private const int DEBUG_TO_ANALYZER_SPI = 1;
            private const int ANALYZER_TO_FPGA_SPI = 0;
            private const int ANALYZER_TO_LO1_SPI = 2;
            public const int DEBUG_TO_ANALYZER_SPI_LENGTH = 3;
            public const int ANALYZER_TO_LO1_SPI_LENGTH = 3;
            public const int ANALYZER_TO_FPGA_SPI_LENGTH = 3;
            /// <summary>
            /// These widths are the shift amounts used when RfCalPeriod_Write, RfAtten_Write and
            /// RfControl_Write pack fields. A value wider than its length is not masked; it adds
            /// into the next field up.
            /// </summary>
            public const int CAL_CLK_EN_LENGTH = 1;
            public const int StepCal_Select_LENGTH = 1;
            public const int TRIGER_P_EN_LENGTH = 1;
            public const int SW_2LO_NULLING_LENGTH = 1;
            public const int IF_SEL_3_4_LENGTH = 2;
            public const int IF_SEL_1_2_LENGTH = 2;
            public const int SW11_LENGTH = 1;
            public const int SW2_LENGTH = 1;
            public const int SW1_LENGTH = 1;
            public const int AT1_LENGTH = 5;
            public const int AT3_LENGTH = 5;
            public const int AT27_LENGTH = 4;
            public const int P_EN_2LO_LENGTH = 1;
            public const int P_EN_1LO_LENGTH = 1;
            public const int SW_2LO_Filter_LENGTH = 4;
            public const int AT2_LENGTH = 6;
            public const int SW_3LO_LENGTH = 2;
            public const int SW_3_LENGTH = 1;
            public const int SW_4_LENGTH = 1;
            public const int SW_5_LENGTH = 1;
            public const int SW_6_LENGTH = 1;
            public const int SW_7_8_LENGTH = 2;
            public const int SW_9_10_LENGTH = 2;
            public const int PRE_SEL_3_4_LENGTH = 2;
            public const int PRE_SEL_1_2_LENGTH = 2;
            ///////////////////////////////////
            public const string DAC_MASK = "00100004";
            /// <summary>
            /// DAC_MASK and DAC_COMMAND_RAM go before each trigger-DAC word. DAC_ADDRESS_LENGTH and
            /// DAC_DATA_LENGTH are the shifts DAC_Write uses to place the mode, channel and 16-bit
            /// value.
            /// </summary>
            public const string DAC_COMMAND_RAM = "00000010";
            public const string DAC_COMMAND_TRG = "00000001";
            public const int DAC_ADDRESS_LENGTH = 3;
            public const int DAC_DATA_LENGTH = 16;
            ///////////////////////////////////
            public const string LPF_MASK = "00000008";
            /// <summary>
            /// LPF_MASK is also the send mask that RfTriggerDac_Write writes, and the word that
            /// ABUS_Read_Voltage writes to the debug ABUS address.
            /// </summary>
            public const string LPF_COMMAND_TRG = "00000001";
            public const int LPF_LAST_LENGTH = 7;
            public const int LPF_6_0_bit = 14;
            ////////////////////////////////////////
            public const int LO_READ = 1;
            /// <summary>
            /// ComLODataHMC puts this flag in bit 31 of the LO word, so LO_READ makes the word
            /// negative as an int.
            /// </summary>
            public const int LO_WRITE = 0;
            public const int LO1_DATA_BYTE_LENGTH = 5;
            public const int LO1_ORIGINAL_BYTE_LENGTH = 4;
            public const int LO1_DATA_BIT_LENGTH = 38;

            /// <summary>
            /// Static, so these arrays are shared by every instance of the class.
            /// </summary>
            public static string[] textbox_string = new string[MAX_CONTROLS_NUM];
            /// <summary>
            /// Four DAC channel values indexed by DAC_Num 0–3. DAC_Write truncates each to a whole
            /// number and places it in the low 16 bits of the DAC word.
            /// </summary>
            public static decimal[] DAC_value = new decimal[4];
            /// <summary>
            /// DAC_Write resets this to 3 before each use, so assigning it from outside does not
            /// change the word sent.
            /// </summary>
            public static int DAC_Mode = 3;
            /// <summary>
            /// RfAtten_Write takes element 0 as the TRIGER_P_EN bit, and RfTriggerDac_Write sends
            /// element 1 as its DAC value.
            /// </summary>
            public static decimal[] RfTriggerDacValue = new decimal[3];
            /// <summary>
            /// LO1 settings by index: 0 fvco, 1 fpfd, 2 R, 3 CPI (also used as CPT), 4 MUX. The
            /// defaults 3400/100/2 give N = 68 and FRAC = 0 in LO1_Output_set.
            /// </summary>
            public static decimal[] LO1_value = new decimal[6] { 3400, 100, 2, 127, 0, 0 };

            /// <summary>
            /// LO2 settings by index: 0 fvco, 1 fpfd, 2 R, 3 CPI, 4 MUX, 5 the register
            /// LO2_PLL_Read reads, 6 source of acb, 7 source of swvco, 8 vcosw (0 enables CSV
            /// compensation), 9 CPT. LO2_PLL_Output_set overwrites elements 3, 4 and 9, and also 6
            /// while AT2Calibratedflag is true.
            /// </summary>
            public static decimal[] LO2_PLL_value = new decimal[10] { 300, 100, 2, 100, 0, 0, 0, 0, 1, 100 };


            /// <summary>
            /// Analog-bus channel for ABUS_Read_Voltage. Below 16, 16–23, and 24 and up use three
            /// different register encodings; ABUS_Read reports channels 16 and 39 in degrees.
            /// </summary>
            public static int ABUS_Select = 0;
            /// <summary>
            /// Shared AT2 compensation table. VCOfreq_to_AT2_cal_data_read loads it, VCOfreq_to_AT2
            /// queries it, and VCOlevelCalibration measures against it and writes it back.
            /// </summary>
            public static Downconverter_LO2_AT2_Comp myLO_to_AT2 = new Downconverter_LO2_AT2_Comp();
            /// <summary>
            /// A single link used by every register read and write. Ininitial_Analyzer opens it and
            /// also hands it to Register_Debug's static myFTDI.
            /// </summary>
            public static FTDI_Op myFTDI = new FTDI_Op();            
            /// <summary>
            /// Setting true forces Beagle22. Setting false falls back to Beagle20 only when the
            /// board was Beagle22, so a Cannon version is kept.
            /// </summary>
            public bool IsBealge22HW 
            {
                get
                {
                    return mIsBealge22HW;
                }
                set
                {
                    // The backing flag is stored before the version is adjusted, so the getter
                    // reflects the assignment even when a Cannon version stays in place.
                    mIsBealge22HW = value;
                    if( value == true )
                        mDNCBoardVersion = BoardVersion.Beagle22;
                    else if( mDNCBoardVersion == BoardVersion.Beagle22 )
                        mDNCBoardVersion = BoardVersion.Beagle20;
                    // Reloads the AT2 table from the CSV for the resulting version; a file error
                    // only shows a message box.
                    VCOfreq_to_AT2_cal_data_read();
                }
            }
            /// <summary>
            /// Read by BandCheck: on Beagle22 and Cannon20 it moves inputs from 5650 upward in the
            /// top range into their own band (8 or 11).
            /// </summary>
            public bool IsWLAN11ACSpecial
            {
                get
                {
                    return mIsWLAN11ACSpecial;
                }
                set
                {
                    mIsWLAN11ACSpecial = value;
                }
            }
            /// <summary>
            /// Keeps mIsBealge22HW in step with the version, but unlike IsBealge22HW it does not
            /// reload the AT2 table. Call VCOfreq_to_AT2_cal_data_read afterwards if the CSV must
            /// follow the new version.
            /// </summary>
            public BoardVersion DNCBoardVersion
            {
                get
                {
                    return mDNCBoardVersion;
                }
                set
                {
                    switch (value)
                    {
                        case BoardVersion.Beagle20:
                            mDNCBoardVersion = BoardVersion.Beagle20;
                            mIsBealge22HW = false;
                            break;
                        case BoardVersion.Beagle22:
                            mDNCBoardVersion = BoardVersion.Beagle22;
                            mIsBealge22HW = true;
                            break;
                        case BoardVersion.Cannon20:
                            mDNCBoardVersion = BoardVersion.Cannon20;
                            mIsBealge22HW = false;
                            break;
                        case BoardVersion.Cannon25:
                            mDNCBoardVersion = BoardVersion.Cannon25;
                            mIsBealge22HW = false;
                            break;
                        // An enum value outside the four named ones falls back to Beagle20 with
                        // the flag cleared.
                        default:
                            mDNCBoardVersion = BoardVersion.Beagle20;
                            mIsBealge22HW = false;
                            break;
                    }
                }
            }
            /// <summary>
            /// While true, BandCheck leaves iBandnum unchanged, so switch tables and LO plans keep
            /// the last band even when inputfreq moves out of it.
            /// </summary>
            public bool BandLock
            {
                get
                {
                    return mBandLock;
                }
                set
                {
                    mBandLock = value;
                }
            }
            /// <summary>
            /// The second IF chosen by the last InputFreq_to_VCOfreq call, 300 before any call.
            /// </summary>
            public double CFoutputFreq
            {
                get
                {
                    return mCFoutputFreq;
                }
                // Assignments are discarded; only InputFreq_to_VCOfreq changes the backing field.
                set
                {
                }
            }

            public bool[] picture_visible = new bool[MAX_CONTROLS_NUM];
            public decimal[] numbers = new decimal[MAX_CONTROLS_NUM];
            public int[] cobobox_value = new int[MAX_CONTROLS_NUM];
            public string[] textbox_string_save = new string[MAX_CONTROLS_NUM];
            /// <summary>
            /// The array fields are given the static arrays themselves, not copies, so these save
            /// fields always show the live DAC_value, RfTriggerDacValue, LO1_value and
            /// LO2_PLL_value contents.
            /// </summary>
            public decimal [] DAC_value_save = DAC_value;
            public int DAC_Mode_save = 3;
            public decimal[] RfTriggerDacValue_save = RfTriggerDacValue;
            public decimal[] LO1_save = LO1_value;
            public decimal[] LO2_PLL_value_save = LO2_PLL_value;
            /// <summary>
            /// An int copy of ABUS_Select taken when the instance is created; later channel changes
            /// do not update it.
            /// </summary>
            public int ABUS_Select_save = ABUS_Select;
            /// <summary>
            /// The input frequency BandCheck classifies. It must fall inside the current board's
            /// ranges, the lowest starting at 10, or BandCheck throws.
            /// </summary>
            public decimal inputfreq = 10;
            /// <summary>
            /// When true, LO2_PLL_Output_set refreshes AT2 and LO2_PLL_value[6] from the
            /// compensation table. VCOlevelCalibration clears it during its sweep so that its trial
            /// AT2 values are not replaced.
            /// </summary>
            public bool AT2Calibratedflag = true;
            /// <summary>
            /// LO2 VCO compensation data. LO2_VCO_AutoCAL_SW fills it from CSV, LO2_PLL_Output_set
            /// queries it when vcosw is 0, and LO2_PLL_Calibration refills and saves it.
            /// </summary>
            Downconverter_LO_CSV_RW myLOcal = new Downconverter_LO_CSV_RW();
            /// <summary>
            /// When true, the LO, DAC and trigger-DAC methods follow their data with command word 1
            /// on Command_Reg_address. Ininitial_Analyzer also ends by switching Mode_Reg to the
            /// trigger word.
            /// </summary>
            public bool TriggerOrInstantMode = false;
            private bool mIsBealge22HW = false;
            private bool mIsWLAN11ACSpecial = false;
            private BoardVersion mDNCBoardVersion = BoardVersion.Beagle20;
            private bool mBandLock = false;
            /// <summary>
            /// Band index from the last BandCheck. The switch statements in InputFreq_to_VCOfreq
            /// and InputFreq_to_Channelswitch read it.
            /// </summary>
            private int iBandnum = 0;
            private double mCFoutputFreq = 300;
            /// <summary>
            /// Register numbers sent in the six-bit address field of each frame. They are public
            /// fields, but each must stay below 0x40.
            /// </summary>
            public int RfCalPeriod_address = 0x03;
            public int RfAtten_address = 0x04;
            public int RfAtten_Shadow_address = 0x05;
            public int RfControl_address = 0x06;
            public int RfControl_Shadow_address = 0x07;
            public int ABUS_Control_address = 0x08;
            public int PowerSupply_address = 0x09;
            public int RFIOBoardControl_address = 0x0A;
            public int RFIOBoardControl_Shadow_address = 0x0B;
            public int LO1_RAM_address = 0x0C;
            public int LO2_PLL_address = 0x0D;
            public int DAC_RAM_address = 0x0E;
            public int RFTriggerDac_address = 0x0F;
            public int RFUtility_address = 0x20;
            public int Mode_Reg_address = 0x21;
            public int Send_Mask_address = 0x22;
            public int Command_Reg_address = 0x2C;
            public int Status_Reg_address = 0x2D;
            public int Event_Reg_address = 0x2E;
            public int Event_Mask_address = 0x2F;
            public int FPGA_Version_address = 0x3E;
            public int FPGA_Reset_address = 0x3F;
            
            public string RfCalPeriod= "040003FF";
            public string RfAtten= "FFFFFFFF";
            public string RfAtten_Shadow= "FFFFFFFF";
            public string RfControl= "0703FF00";
            public string RfControl_Shadow= "0703FF00";
            public string ABUS_Control= "0703FF00";
            public string PowerSupply= "0703FF00";
            public string Send_Mask = "00000000";
            public string LO2_REF = "00000000";
            public string LO2_PLL = "00000000";
            public string DAC_RAM = "00000000";
            public string LO2_LPF = "00000000";
            public string Command_Reg = "00000000";
            public string Status_Reg = "00000000";
            public string Event_Reg = "00000000";
            public string Event_Mask = "00000000";
            public string LO1_RAM = "00000000";
            public string FPGA_Version = "00000000";
            public string FPGA_Reset = "00000000";
            /// <summary>
            /// Mode_Reg_address gets the instant word at the start of initialisation, and the
            /// trigger word at the end when TriggerOrInstantMode is set.
            /// </summary>
            public string Mode_Reg_instant = "00000000";
            public string Mode_Reg_trigger = "00000001";
            
            /// <summary>
            /// Each *_Num field is an index into the array of the same name, and the array entry is
            /// the bit value actually packed. StepCal_Select and CAL_CLK_EN map 0 to 0 and 1 to 1.
            /// An index outside its array throws IndexOutOfRangeException when the register is
            /// packed.
            /// </summary>
            public int StepCal_Select_Num = 0;
            public int CAL_CLK_EN_Num = 0;
            public uint[] CAL_CLK_EN = {0,1};
            public uint[] StepCal_Select = {0,1};

            /// <summary>
            /// Index to value, for example: SW_1_Num 0 sends 1 and 1 sends 0; IF_SEL_1_2_Num 1
            /// sends 3; SW_2LO_NULLING_Num 1 sends 0.
            /// </summary>
            public int SW_2LO_NULLING_Num = 0;
            public int SW_1_Num = 1;
            public int SW_2_Num = 1;
            public int SW_11_Num = 0;
            public int IF_SEL_1_2_Num = 0;
            public int IF_SEL_3_4_Num = 0;
            /// <summary>
            /// Overwritten from RfTriggerDacValue[0] every time RfAtten_Write runs, so setting it
            /// directly has no lasting effect.
            /// </summary>
            public uint TRIGER_P_EN = 0;
            public uint[] SW_2LO_NULLING = {1,0};
            public uint[] SW_1 = { 1, 0 };
            public uint[] SW_2 = { 0, 1 };
            public uint[] SW_11 = { 1, 0 };
            public uint[] IF_SEL_1_2 = { 2, 3, 1, 0};
            public uint[] IF_SEL_3_4 = { 0, 1, 3, 2 };
            /// <summary>
            /// AT1 and AT3 are raw attenuator codes packed straight into five-bit fields (0–31).
            /// AT27 fills the top field from bit 19 upward.
            /// </summary>
            public uint AT1 = 0;
            public uint AT3 = 0;
            public uint AT27 = 0;

            public int PRE_SEL_1_2_Num = 0;
            public int PRE_SEL_3_4_Num = 0;
            public int SW_3LO_1_2_Num = 0;
            public int SW_3_Num = 0;
            public int SW_4_Num = 0;
            public int SW_5_Num = 0;
            public int SW_6_Num = 0;
            public int SW_7_8_Num = 0;
            public int SW_9_10_Num = 0;
            public int SW_2LO_Filter_Num = 0;
            public int P_EN_1LO_Num   = 0;
            public int P_EN_2LO_Num   = 0;
            /// <summary>
            /// Packed above P_EN_2LO only on Cannon boards: index 0 sends 2 and index 1 sends 1.
            /// </summary>
            public int IF2ndFilter_Num = 0;
            public uint[] IF2ndFilter = { 2, 1 };
            public uint[] PRE_SEL_1_2 = { 0, 2, 3, 1 };
            public uint[] PRE_SEL_3_4 = { 1, 3, 0, 2 };
            public uint[] SW_3LO_1_2 = { 2, 1 };
            public uint[] SW_3 = { 1, 0 };
            public uint[] SW_4 = { 0, 1 };
            public uint[] SW_5 = { 1, 0 };
            public uint[] SW_6 = { 1, 0 };
            public uint[] SW_7_8 = { 1, 2 };
            public uint[] SW_9_10 = { 2, 1 };
            /// <summary>
            /// VCOfreq_to_SW_2LO_Filter sets the index from the LO2 frequency; indices 0–3 send 8,
            /// 2, 13 and 7.
            /// </summary>
            public uint[] SW_2LO_Filter = { 8, 2, 13, 7 };
            public uint[] P_EN_1LO = { 0, 1 };
            public uint[] P_EN_2LO = { 0, 1 };
            /// <summary>
            /// Attenuation in 0.5 steps from 0 to 31.5. RfControl_Write throws for any other value
            /// and sends AT2 / 0.5 (0–63) as a six-bit field.
            /// </summary>
            public double AT2 = 31.5;
            public int IF2ndFilter_LENGTH = 2;
            public uint[] PowerSupplyAbusControlBits = {  0,  4,  8, 12, 
                                                         16, 20, 24, 28, 
                                                         32, 36, 40, 44, 
                                                         48, 52, 56, 60, 
                                                         61, 62, 63};
            public int LPF_Band_Setting = 0;
            /// <summary>
            /// Set by a successful Ininitial_Analyzer and cleared by Close_Analyzer. The
            /// LOTuningMode setter touches hardware only while it is true.
            /// </summary>
            private bool mDNCConnected = false;
            private bool mLOTuningMode = false;
            /// <summary>
            /// Does nothing itself: register state comes from field initialisers, and no hardware
            /// is touched until Ininitial_Analyzer runs.
            /// </summary>
            public Register_Analyzer()
            {
            }            
            /// <summary>
            /// Initial function for analzyer. it's only called once in the program.
            /// Step1: FTDI initial
            /// Step2: power supply on
            /// Step3: Set mode to instantmode
            /// Step4: RF attenuator configure
            /// Step5: RF control register configure
            /// Step6: LO2 register configure
            /// Step7: LO2 VCO auto calibration, R register, charge pump and output frequency.
            /// Step8: DAC register configure
            /// </summary> 
            public void Ininitial_Analyzer()
            {
                // Nothing is written unless Init_FDTIDevice returns 1. Any other result makes the
                // method return silently with mDNCConnected still false.
                int iUSB_isConnect;
                iUSB_isConnect = myFTDI.Init_FDTIDevice(4, 0);
                if (iUSB_isConnect == 1)
                {
                    Register_Debug myDebug = new Register_Debug();
                    // Register_Debug shares the same open link through its static field, which
                    // ABUS_Read_Voltage also relies on later.
                    Register_Debug.myFTDI = myFTDI;
                    mDNCConnected = true;
                    // Loads the AT2 table for the current board version before any LO2 frequency
                    // is set, because LO2_PLL_Output_set below looks AT2 up from it.
                    VCOfreq_to_AT2_cal_data_read();

                    // Two board-control words go through the debug register set, each followed by
                    // a 50 ms pause, before any write to the analyzer's own registers.
                    myDebug.Write_Data("0000001D", myDebug.Board_Control_address);
                    Thread.Sleep(50);
                    myDebug.Write_Data("0000000D", myDebug.Board_Control_address);
                    Thread.Sleep(50);

                    // The power-supply word rises in four steps, setting one more low bit each
                    // time (0x08, 0x0C, 0x0E, 0x0F). There are 10 ms pauses between steps and a 1
                    // s settle after the last.
                    Write_Data("08", PowerSupply_address);
                    Thread.Sleep(10);
                    Write_Data("0C", PowerSupply_address);
                    Thread.Sleep(10);
                    Write_Data("0E", PowerSupply_address);
                    Thread.Sleep(10);
                    Write_Data("0F", PowerSupply_address);
                    Thread.Sleep(1000);

                    // Index 1 selects value 1 in both P_EN_1LO and P_EN_2LO, so the next
                    // RfControl_Write sends both enable bits set.
                    P_EN_1LO_Num = 1;
                    P_EN_2LO_Num = 1;
                    // Instant mode is set before the register programming below; trigger mode is
                    // applied only at the very end if requested.
                    Write_Data(Mode_Reg_instant, Mode_Reg_address);
                    RfAtten_Write();
                    RfControl_Write();
                    RfCalPeriod_Write();
                    Thread.Sleep(50);

                    // LO1 and LO2 get their fixed tables first. Then the LO2 switch word, R
                    // divider and output frequency follow in that order, because
                    // LO2_PLL_Output_set uses compensation data that LO2_VCO_AutoCAL_SW may have
                    // loaded.
                    LO1_Write();
                    LO2_PLL_Write();

                    LO2_VCO_AutoCAL_SW();
                    LO2_PLL_R_Register_set();
                    LO2_PLL_Output_set();

                    // The DAC setup words go first, then each of the four channels from DAC_value
                    // in channel order.
                    DAC_Initial();
                    DAC_Write(0);
                    DAC_Write(1);
                    DAC_Write(2);
                    DAC_Write(3);

                    // When the flag is set here, every method above has already followed its data
                    // with command word 1.
                    if (TriggerOrInstantMode == true)
                    {
                        Write_Data(Mode_Reg_trigger, Mode_Reg_address);
                    }
                }
            }
            /// <summary>
            /// Runs the same sequence as the parameterless version but returns the Init_FDTIDevice
            /// result, so 1 means the board was programmed.
            /// </summary>
            public int Ininitial_Analyzer(bool bCatchException)
            {
                int iUSB_isConnect;
                iUSB_isConnect = myFTDI.Init_FDTIDevice(4, 0);
                if (iUSB_isConnect == 1)
                {
                    Register_Debug myDebug = new Register_Debug();
                    Register_Debug.myFTDI = myFTDI;
                    mDNCConnected = true;
                    VCOfreq_to_AT2_cal_data_read();

                    myDebug.Write_Data("0000001D", myDebug.Board_Control_address);
                    Thread.Sleep(50);
                    myDebug.Write_Data("0000000D", myDebug.Board_Control_address);
                    Thread.Sleep(50);

                    Write_Data("08", PowerSupply_address);
                    Thread.Sleep(10);
                    Write_Data("0C", PowerSupply_address);
                    Thread.Sleep(10);
                    Write_Data("0E", PowerSupply_address);
                    Thread.Sleep(10);
                    Write_Data("0F", PowerSupply_address);
                    Thread.Sleep(1000);

                    P_EN_1LO_Num = 1;
                    P_EN_2LO_Num = 1;
                    Write_Data(Mode_Reg_instant, Mode_Reg_address);
                    RfAtten_Write();
                    RfControl_Write();
                    RfCalPeriod_Write();
                    Thread.Sleep(50);

                    LO1_Write();
                    LO2_PLL_Write();

                    LO2_VCO_AutoCAL_SW();
                    LO2_PLL_R_Register_set();
                    LO2_PLL_Output_set();

                    DAC_Initial();
                    DAC_Write(0);
                    DAC_Write(1);
                    DAC_Write(2);
                    DAC_Write(3);

                    if (TriggerOrInstantMode == true)
                    {
                        Write_Data(Mode_Reg_trigger, Mode_Reg_address);
                    }
                }
                return iUSB_isConnect;
            }
            /// <summary>
            /// Puts the front end into one fixed state: both attenuators at 0, SW_1 value 0, SW_2
            /// value 1, IF selectors at index 1 (values 3 and 1), nulling value 0 and AT27 at 4.
            /// With SW_11_Num and RfTriggerDacValue[0] still 0, the attenuation word is 0x239800.
            /// </summary>
            public void ReferenceStateSet()
            {
                AT1 = 0;
                SW_1_Num = 1;
                SW_2_Num = 1;
                AT3 = 0;
                IF_SEL_1_2_Num = 1;
                IF_SEL_3_4_Num = 1;
                SW_2LO_NULLING_Num = 1;
                AT27 = 0x04;
                // Only the two RF registers are sent; LO, DAC and calibration-period state stay as
                // they were.
                RfAtten_Write();
                RfControl_Write();
            }
            /// <summary>
            /// Close function for analzyer.
            /// </summary> 
            public void Close_Analyzer()
            {
                // The flag is cleared before closing, which stops LOTuningMode from reprogramming
                // the LOs through the closed link.
                mDNCConnected = false;
                myFTDI.FDTI_close();
            }
            /// <summary>
            /// Same as Close_Analyzer(), except that bCatchException is passed on to FDTI_close.
            /// </summary>
            public void Close_Analyzer(bool bCatchException)
            {
                mDNCConnected = false;
                myFTDI.FDTI_close(bCatchException);
            }
            /// <summary>
            /// Selects send mask 1 and sends a fixed 13-word table to LO1 RAM in table order.
            /// </summary>
            public void LO1_Write()
            {
                string Send_Trigger = "00000001";
                string Reset = "00000001";
                string[] LO1_data = new string[] {
                    "02000004",
                    "04000004",
                    "0a00000a",
                    "0c401694",
                    "0e00029a",
                    "10037dfe",
                    "13b27ffe",
                    "1400440a",
                    "160f00e2",
                    "18000000",
                    "1e000102",
                    "06000088",
                    "08000000"
                };

                Write_Data(Send_Trigger, Send_Mask_address);
                for (int i = 0; i < LO1_data.Length; i++)
                {
                    Write_Data(LO1_data[i], LO1_RAM_address);
                }
                // In trigger mode, command word 1 follows the data; in instant mode nothing more
                // is written.
                if (TriggerOrInstantMode == true)
                {
                    Write_Data(Reset, Command_Reg_address);
                }
            }
            /// <summary>
            /// Derives the integer and fractional divider words from LO1_value[0..2] and sends them
            /// as LO registers 0x03 and 0x04 after send mask 1.
            /// </summary>
            public void LO1_Output_set()
            {
                string Send_Trigger = "00000001";
                string Reset = "00000001";

                double fvco = (double)LO1_value[0];
                double fpfd = (double)LO1_value[1];
                int R = (int)LO1_value[2];
                int N;
                int FRAC;
                string[] SendOut_Data = new string[2];
                Write_Data(Send_Trigger, Send_Mask_address);

                // N is the integer part of fvco * R / fpfd; the defaults give 3400 * 2 / 100 = 68.
                N = (int)(fvco * R / fpfd);
                // FRAC is the remainder scaled by 2^24 and rounded. For fvco 3401, fpfd 100 and R
                // 2, N stays 68 and FRAC = 33554432 * 1 / 100 + 0.5, which truncates to 335544.
                // The int product 16777216 * R stays in range only for R below 128.
                FRAC = (int)((16777216 * R * (fvco - (fpfd * N / R))) / fpfd + 0.5);

                // Register 0x03 is sent before 0x04. ComLODataHMC returns lowercase hex without
                // leading zeros, so N = 68 gives "6000088".
                SendOut_Data[0] = ComLODataHMC(LO_WRITE, 0x03, N);
                SendOut_Data[1] = ComLODataHMC(LO_WRITE, 0x04, FRAC);

                for (int i = 0; i < SendOut_Data.Length; i++)
                {
                    Write_Data(SendOut_Data[i], LO1_RAM_address);
                }

                if (TriggerOrInstantMode == true)
                {
                    Write_Data(Reset, Command_Reg_address);
                }
            }
            /// <summary>
            /// Sends LO1_value[2] as LO register 0x02 after send mask 1; R = 2 becomes 0x04000004.
            /// </summary>
            public void LO1_R_Register_set()
            {
                string Reset = "00000001";
                string Send_Trigger = "00000001";

                int R_Value = (int)LO1_value[2];

                string SendOut_Data = "";
                    
                SendOut_Data = ComLODataHMC(LO_WRITE, 0x02, R_Value);
                Write_Data(Send_Trigger, Send_Mask_address);
                Write_Data(SendOut_Data, LO1_RAM_address);

                if (TriggerOrInstantMode == true)
                {
                    Write_Data(Reset, Command_Reg_address);
                }
            }
            /// <summary>
            /// Packs LO register 0x09: bit 22 fixed, CPI at bits 7–13, CPT (equal to CPI here) at
            /// bits 0–6, the constant 100 from bit 14, and MUX from bit 23. The defaults CPI 127
            /// and MUX 0 give 0x593FFF, which is sent as 0x12B27FFE. A CPI above 127 overlaps the
            /// field at bit 14.
            /// </summary>
            public void LO1_ChargePump_set()
            {
                string Reset = "00000001";
                string Send_Trigger = "00000001";

                int CPI = (int)LO1_value[3];
                int MUX = (int)LO1_value[4];

                int REG2 = 0x400000;
                string SendOut_Data = "";
                int CPT = CPI;
                int CSM = 100;

                REG2 = REG2 | (CPI << 7);
                REG2 = REG2 | (CPT << 0);
                REG2 = REG2 | (CSM << 14);
                REG2 = REG2 | (MUX << 23);
                SendOut_Data = ComLODataHMC(LO_WRITE, 0x09, REG2);

                Write_Data(Send_Trigger, Send_Mask_address);
                Write_Data(SendOut_Data, LO1_RAM_address);

                if (TriggerOrInstantMode == true)
                {
                    Write_Data(Reset, Command_Reg_address);
                }
            }
            /// <summary>
            /// Selects send mask 2 and sends a fixed 20-word table to the LO2 address. Cannon
            /// boards get LO2_data_Cannon, which differs from LO2_data only in its sixth word.
            /// </summary>
            public void LO2_PLL_Write()
            {
                string Send_Trigger = "00000002";
                string Reset = "00000001";
                string[] LO2_data = new string[] {
                    "00000040",
                    "02000004",
                    "04000004",
                    "0a002c50",
                    "0a00c140",
                    "0a004130",
                    "0a00c120",
                    "0a000000",
                    "0c401694",
                    "0e00029a",
                    "11837dfe",
                    "12b27ffe",
                    "1400408c",
                    "160f8042",
                    "18000000",
                    "1a000000",
                    "1c000000",
                    "1e000102",
                    "06000064",
                    "083476d6"
                };
                string[] LO2_data_Cannon = new string[] {
                    "00000040",
                    "02000004",
                    "04000004",
                    "0a002c50",
                    "0a00c140",
                    "0a001130",
                    "0a00c120",
                    "0a000000",
                    "0c401694",
                    "0e00029a",
                    "11837dfe",
                    "12b27ffe",
                    "1400408c",
                    "160f8042",
                    "18000000",
                    "1a000000",
                    "1c000000",
                    "1e000102",
                    "06000064",
                    "083476d6"
                };

                Write_Data(Send_Trigger, Send_Mask_address);
                // Both Cannon versions share one table; every other version uses LO2_data.
                if (mDNCBoardVersion == BoardVersion.Cannon20 || mDNCBoardVersion == BoardVersion.Cannon25)
                {
                    for (int i = 0; i < LO2_data_Cannon.Length; i++)
                    {
                        Write_Data(LO2_data_Cannon[i], LO2_PLL_address);
                    }
                }
                else
                {
                    for (int i = 0; i < LO2_data.Length; i++)
                    {
                        Write_Data(LO2_data[i], LO2_PLL_address);
                    }
                }
                if (TriggerOrInstantMode == true)
                {
                    Write_Data(Reset, Command_Reg_address);
                }
            }
            /// <summary>
            /// Turns LO2_PLL_value[0] into LO2 register words. It first refreshes AT2 (when
            /// calibrated) and the LO2 filter, then folds fvco into an internal frequency fftemp
            /// with multiplier h. It picks the charge pump from fftemp and sends it, then sends the
            /// 0x05 settings word, the divider word, the compensation word, N and FRAC, in that
            /// order.
            /// </summary>
            public void LO2_PLL_Output_set()
            {
                double fvco = (double)LO2_PLL_value[0];
                double fpfd = (double)LO2_PLL_value[1];
                int vcosw = (int)LO2_PLL_value[8];
                int R = (int)LO2_PLL_value[2];
                double fftemp;
                int h;
                int div22;
                int FRAC;
                int N;
                int acb = 0;
                int swvco = 0;
                int btrim;
                int othersetting;
                string[] SendOut_Data = new string[5];
                string Send_Trigger = "00000002";
                string Reset = "00000001";
                // Skipped while VCOlevelCalibration searches for AT2, so its trial value is not
                // replaced from the table.
                if (AT2Calibratedflag == true)
                {
                    VCOfreq_to_AT2();
                }
                // Writes RF control as a side effect, so the AT2 and filter changes reach the
                // hardware before the LO2 words do.
                VCOfreq_to_SW_2LO_Filter(LO2_PLL_value[0]);

                // Integer division by 3 gives steps: LO2_PLL_value[6] of 0–2 gives acb 3, 3–5
                // gives 2, 6–8 gives 1. Likewise, [7] of 0–2 gives swvco 1 and 3–5 gives 0.
                acb = (3 - (int)LO2_PLL_value[6] / 3);
                swvco = (1 - (int)LO2_PLL_value[7] / 3);

                // Above 3000, fftemp is half of fvco and div22 is set. From 1500 to 3000 fvco
                // passes through. From 48 up to 1500 it is multiplied by an even h = 2 *
                // floor(1500 / fvco), and below 48 by 62. Examples: 300 gives h 10 and fftemp
                // 3000; 700 gives h 4 and fftemp 2800.
                if (fvco > 3000)
                {
                    h = 1;
                    div22 = 1;
                    fftemp = fvco / 2;
                }
                else if (fvco >= 48 && fvco < 1500)
                {
                    h = ((int)(1500 / fvco)) * 2;
                    div22 = 0;
                    fftemp = fvco * h;
                }
                else if (fvco < 48)
                {
                    h = 62; 
                    div22 = 0;
                    fftemp = fvco * h;
                }
                else
                {
                    h = 1;
                    div22 = 0;
                    fftemp = fvco;
                }
                // The charge pump follows fftemp: below 1750 → 100, 1750–2000 → 110, 2000–2250 →
                // 120, 2250 and up → 127. MUX is set to 0 and CPT equals CPI in every branch.
                if( fftemp < 1750 )
                {
                    LO2_PLL_value[3] = 100;
                    LO2_PLL_value[4] = 0;
                    LO2_PLL_value[9] = 100;
                }
                else if ( fftemp >= 1750 && fftemp < 2000 )
                {
                    LO2_PLL_value[3] = 110;
                    LO2_PLL_value[4] = 0;
                    LO2_PLL_value[9] = 110;
                }
                else if (fftemp >= 2000 && fftemp < 2250)
                {
                    LO2_PLL_value[3] = 120;
                    LO2_PLL_value[4] = 0;
                    LO2_PLL_value[9] = 120;
                }
                else if (fftemp >= 2250 && fftemp < 2500)
                {
                    LO2_PLL_value[3] = 127;
                    LO2_PLL_value[4] = 0;
                    LO2_PLL_value[9] = 127;
                }
                else if (fftemp >= 2500 && fftemp < 2750)
                {
                    LO2_PLL_value[3] = 127;
                    LO2_PLL_value[4] = 0;
                    LO2_PLL_value[9] = 127;
                }
                else if (fftemp >= 2750)
                {
                    LO2_PLL_value[3] = 127;
                    LO2_PLL_value[4] = 0;
                    LO2_PLL_value[9] = 127;
                }
                // Sends register 0x09 now, with its own send-mask write, before the remaining five
                // words.
                LO2_PLL_ChargePump_set();
                Write_Data(Send_Trigger, Send_Mask_address);
                // With vcosw 0, the compensation value from the CSV data, shifted left by 8, goes
                // into a 0x05 word. If the lookup throws, a message box is shown and 0 is sent
                // instead, so programming continues.
                if (vcosw == 0)
                {
                    try
                    {

                        int highvco2ndbandadjustment = myLOcal.compensation(fftemp);
                        highvco2ndbandadjustment = highvco2ndbandadjustment << 8;
                        SendOut_Data[2] = ComLODataHMC(LO_WRITE, 0x05, highvco2ndbandadjustment);
                    }
                    catch (Exception ex)
                    {
                        // The exception text is appended to the message, and the uncompensated
                        // word keeps the sequence complete.
                        MessageBox.Show("LO cal data compensated error" + ex);
                        SendOut_Data[2] = ComLODataHMC(LO_WRITE, 0x05, 0);
                    }
                }
                else
                {
                    SendOut_Data[2] = ComLODataHMC(LO_WRITE, 0x05, 0);
                }

                // Same N/FRAC arithmetic as LO1, but applied to fftemp. For fvco 2452.5, fpfd 100
                // and R 2: N = 49, and FRAC = 33554432 * 2.5 / 100 + 0.5, which truncates to
                // 838861.
                N = (int)(fftemp * R / fpfd);
                FRAC = (int)(16777216 * R * (fftemp - fpfd * N / R) / fpfd + 0.5);
                SendOut_Data[3] = ComLODataHMC(LO_WRITE, 0x03, N);
                SendOut_Data[4] = ComLODataHMC(LO_WRITE, 0x04, FRAC);
                // The divider word carries 24 when the half-frequency path was chosen and 2200
                // otherwise.
                if (div22 == 1)
                {
                    SendOut_Data[1] = ComLODataHMC(LO_WRITE, 0x05, 24);
                }
                else
                {
                    SendOut_Data[1] = ComLODataHMC(LO_WRITE, 0x05, 2200);
                }
                // h is cut to its low six bits (62 stays 62). For h 10, acb 3 and swvco 1: 32768 +
                // 24576 + 1280 + 16 = 58640 (0xE510).
                btrim = h & 0x3F; 
                othersetting = (swvco << 15) + (acb << 13) + (btrim << 7) + 16;
                SendOut_Data[0] = ComLODataHMC(LO_WRITE, 0x05, othersetting); 
                // Words leave in index order: settings word, divider word, compensation word, N,
                // then FRAC.
                for (int i = 0; i < SendOut_Data.Length; i++)
                {
                    Write_Data(SendOut_Data[i], LO2_PLL_address);
                }
                if (TriggerOrInstantMode == true)
                {
                    Write_Data(Reset, Command_Reg_address);
                }
            }         
            /// <summary>
            /// The LO2 counterpart of LO1_R_Register_set: sends LO2_PLL_value[2] as register 0x02
            /// after send mask 2.
            /// </summary>
            public void LO2_PLL_R_Register_set()
            {
                string Reset = "00000001";
                int R_Value = (int)LO2_PLL_value[2];
                string SendOut_Data = "";
                string Send_Trigger = "00000002";
                Write_Data(Send_Trigger, Send_Mask_address);
                SendOut_Data = ComLODataHMC(LO_WRITE, 0x02, R_Value);
                Write_Data(SendOut_Data, LO2_PLL_address);
                if (TriggerOrInstantMode == true)
                {
                    Write_Data(Reset, Command_Reg_address);
                }
            }
            /// <summary>
            /// Same bit layout as LO1_ChargePump_set, except that CPT comes from LO2_PLL_value[9].
            /// LO2_PLL_Output_set fills elements 3, 4 and 9 before calling it.
            /// </summary>
            public void LO2_PLL_ChargePump_set()
            {
                string Reset = "00000001";
                int CPI = (int)LO2_PLL_value[3];
                int MUX = (int)LO2_PLL_value[4];
                int REG2 = 0x400000;
                string SendOut_Data = "";
                string Send_Trigger = "00000002";
                Write_Data(Send_Trigger, Send_Mask_address);
                int CPT = (int)LO2_PLL_value[9];
                int CSM = 100;

                REG2 = REG2 | (CPI << 7);
                REG2 = REG2 | (CPT << 0);
                REG2 = REG2 | (CSM << 14);
                REG2 = REG2 | (MUX << 23);

                SendOut_Data = ComLODataHMC(LO_WRITE, 0x09, REG2);
                Write_Data(SendOut_Data, LO2_PLL_address);
                if (TriggerOrInstantMode == true)
                {
                    Write_Data(Reset, Command_Reg_address);
                }
            }
            /// <summary>
            /// Reads the LO2 register numbered in LO2_PLL_value[5] through a polled handshake.
            /// Returns the value as uppercase hex, or "" if the status bit never appears. The mode
            /// register is saved and restored around the access, and RFUtility is held at 1 only
            /// while it runs.
            /// </summary>
            public string LO2_PLL_Read()
            {
                int reg = (int)LO2_PLL_value[5];
                int regbusy = 0;
                string RData = "";
                string StatusBusBits = "";
                string ReadBackData = "";
                string MR_save = Read_Data(Mode_Reg_address);
                // Mode 0 is forced during the read; the saved value is written back on both exit
                // paths.
                Write_Data("0", Mode_Reg_address);
                Write_Data("1", RFUtility_address); //Enable spi clock
                // The request word has bit 31 set, so as an int it is negative and
                // Convert.ToString gives all eight digits: register 0x10 becomes "a0000000".
                RData = ComLODataHMC(LO_READ, reg, 0);
                Write_Data(RData, LO2_PLL_address);
                // Polls status bit 1 (mask 2) up to 10 times, 50 ms apart, so it gives up after
                // roughly half a second.
                for (int j = 0; j < 10; j++)
                {
                    StatusBusBits = Read_Data(Status_Reg_address);
                    int Status_Register_int = Convert.ToInt32(StatusBusBits, 16);
                    int StatusBusBits_int = Status_Register_int & 2;
                    if (StatusBusBits_int == 2)
                    {
                        regbusy = 1;
                        break;
                    }
                    Thread.Sleep(50);
                }
                if (regbusy == 0)
                {
                    MessageBox.Show("Read Status Register failed");
                    Write_Data("0", RFUtility_address);  //Disable spi clock
                    Write_Data(MR_save, Mode_Reg_address);
                    return "";
                }
                
                // Once the status bit is seen, the answer is read back from the same LO2 address
                // before RFUtility and the mode are restored.
                ReadBackData = Read_Data(LO2_PLL_address);
                
                Write_Data("0", RFUtility_address);  //Disable spi clock
                Write_Data(MR_save, Mode_Reg_address);
                return ReadBackData;
            }
            /// <summary>
            /// Sweeps LO2 over the range set in Analyzer_LOsetting.csv, reads LO register 0x10 at
            /// each point, and saves the readings with their frequencies to Analyzer_LOcaldata.csv.
            /// A settings-file error returns before any hardware write; a write error only shows a
            /// message.
            /// </summary>
            public void LO2_PLL_Calibration()
            {
                string configcsv = Application.StartupPath + "\\csv\\Analyzer_LOsetting.csv";
                string calcsv = Application.StartupPath + "\\csv\\Analyzer_LOcaldata.csv";
                try
                {
                    myLOcal.readtestsetting(configcsv);
                }
                catch (Exception ce)
                {
                    MessageBox.Show("csv\\Analyzer_LOsetting.csv file error" + ce.ToString());
                    return;
                }

                // The point count includes both ends: start 1500, end 3000 and step 10 give 151
                // points.
                int caldata_size = ((int)((myLOcal.endfreq - myLOcal.startfreq) / myLOcal.freqstep)) + 1;
                myLOcal.outputfreq = new int[caldata_size];
                myLOcal.freq_comp = new int[caldata_size];
                double tempdata = myLOcal.startfreq;
                // vcosw 1 makes the sweep uncompensated: LO2_VCO_AutoCAL_SW sends the default
                // switch word, and LO2_PLL_Output_set sends 0 as the compensation word. The value
                // is still 1 after the method returns.
                LO2_PLL_value[8] = 1;
                LO2_VCO_AutoCAL_SW();
                for (int i = 0; i < caldata_size; i++)
                {
                    // Each point programs LO2 fully (AT2, filter, charge pump and dividers) before
                    // the read. The frequency is stored truncated to an int.
                    LO2_PLL_value[0] = (decimal)tempdata;
                    myLOcal.outputfreq[i] = (int)tempdata;
                    LO2_PLL_Output_set();
                    LO2_PLL_value[5] = 0x10;
                    string freqdata = LO2_PLL_Read();
                    myLOcal.freq_comp[i] = Convert.ToInt32(freqdata, 16);
                    tempdata = tempdata + myLOcal.freqstep;
                }
                try
                {
                    myLOcal.writedata(calcsv);
                }
                catch (Exception ce)
                {
                    MessageBox.Show("csv\\Analyzer_LOcaldata.csv File writing error" + ce.ToString());
                }
            }
            /// <summary>
            /// Chooses the LO2 switch word. With vcosw 0 it loads Analyzer_LOcaldata.csv and sends
            /// 1400508C only if the load succeeds; otherwise, including after a load error, it
            /// sends 1400408C.
            /// </summary>
            public void LO2_VCO_AutoCAL_SW()
            {
                string Reset = "00000001";
                int vcosw = (int)LO2_PLL_value[8];
                string calcsv = Application.StartupPath + "\\csv\\Analyzer_LOcaldata.csv";
                string Send_Trigger = "00000002";
                string SW_definition = "1400408C";
                if (vcosw == 0)
                {
                    try
                    {
                        myLOcal.readcaldata(calcsv);
                        SW_definition = "1400508C";
                    }
                    catch (Exception ce)
                    {
                        MessageBox.Show("csv\\Analyzer_LOcaldata.csv File error" + ce.ToString());
                    }
                }

                Write_Data(Send_Trigger, Send_Mask_address);
                Write_Data(SW_definition, LO2_PLL_address);
                if (TriggerOrInstantMode == true)
                {
                    Write_Data(Reset, Command_Reg_address);
                }
            }
            /// <summary>
            /// A two-bit word: the StepCal_Select value in bit 1 and the CAL_CLK_EN value in bit 0.
            /// Indices 1 and 1 send "3"; indices 0 and 0 send "0".
            /// </summary>
            public void RfCalPeriod_Write()
            {
                long regNum = StepCal_Select[StepCal_Select_Num];
                regNum = regNum << CAL_CLK_EN_LENGTH;
                regNum = CAL_CLK_EN[CAL_CLK_EN_Num] + regNum;
                string SendOut_String = System.Convert.ToString(regNum, 16);
                Write_Data(SendOut_String, RfCalPeriod_address);
            }
            /// <summary>
            /// Packs RF attenuation from the top field down. From bit 0 the result is: AT3 bits
            /// 0–4, AT1 bits 5–9, SW_1 bit 10, SW_2 bit 11, SW_11 bit 12, SW_2LO_NULLING bit 13,
            /// TRIGER_P_EN bit 14, IF_SEL_1_2 bits 15–16, IF_SEL_3_4 bits 17–18, AT27 from bit 19.
            /// Fields are added, not masked.
            /// </summary>
            public void RfAtten_Write()
            {
                // The decimal is truncated to uint. A value of 2 or more reaches past bit 14 into
                // the IF_SEL_1_2 field.
                TRIGER_P_EN = (uint)RfTriggerDacValue[0];
                long regNum = AT27;
                regNum = regNum << IF_SEL_3_4_LENGTH;
                regNum = IF_SEL_3_4[IF_SEL_3_4_Num] + regNum;
                regNum = regNum << IF_SEL_1_2_LENGTH;
                regNum = IF_SEL_1_2[IF_SEL_1_2_Num] + regNum;
                regNum = regNum << TRIGER_P_EN_LENGTH; 
                regNum = TRIGER_P_EN + regNum ;
                regNum = regNum << SW_2LO_NULLING_LENGTH;
                regNum = SW_2LO_NULLING[SW_2LO_NULLING_Num] + regNum;                
                regNum = regNum << SW11_LENGTH;
                regNum = SW_11[SW_11_Num] + regNum;
                regNum = regNum << SW2_LENGTH;
                regNum = SW_2[SW_2_Num] + regNum;
                regNum = regNum << SW1_LENGTH;
                regNum = SW_1[SW_1_Num] + regNum;
                regNum = regNum << AT1_LENGTH;
                regNum = AT1 + regNum;
                regNum = regNum << AT3_LENGTH;
                regNum = AT3 + regNum;

                // Sent as lowercase hex without leading zeros; Write_Data accepts any string of
                // one to eight hex digits.
                string SendOut_String = System.Convert.ToString(regNum, 16);
                Write_Data(SendOut_String, RfAtten_address);
            }
            /// <summary>
            /// Packs RF control from the top field down. It throws before any write when AT2 is not
            /// a multiple of 0.5 within 0–31.5, for example 12.25 or 32.
            /// </summary>
            public void RfControl_Write()
            {
                uint AT2_Num = 0;
                if (( AT2 % 0.5 != 0 ) || (AT2 > 31.5) || (AT2 < 0) )
                    throw new Exception("AT2 input value error, should be 0.5 step,and the value is 0-31.5");
                // 31.5 gives 63, the largest value the six-bit field holds.
                AT2_Num = (uint)( AT2 / 0.5 );
                long regNum;
                // Cannon boards put IF2ndFilter above P_EN_2LO at bits 26–27. Other boards start
                // with P_EN_2LO at bit 25.
                if (mDNCBoardVersion == BoardVersion.Cannon20 || mDNCBoardVersion == BoardVersion.Cannon25)
                {
                    regNum = IF2ndFilter[IF2ndFilter_Num];
                    regNum = regNum << P_EN_2LO_LENGTH;
                    regNum = P_EN_2LO[P_EN_2LO_Num] + regNum;
                }
                else
                {
                    regNum = P_EN_2LO[P_EN_2LO_Num];
                }
                // Layout from bit 0: PRE_SEL_1_2 0–1, PRE_SEL_3_4 2–3, SW_3 4, SW_4 5, SW_5 6,
                // SW_6 7, SW_7_8 8–9, SW_9_10 10–11, SW_3LO 12–13, AT2 14–19, SW_2LO_Filter 20–23,
                // P_EN_1LO 24, P_EN_2LO 25.
                regNum = regNum << P_EN_1LO_LENGTH;
                regNum = P_EN_1LO[P_EN_1LO_Num] + regNum;
                regNum = regNum << SW_2LO_Filter_LENGTH;
                regNum = SW_2LO_Filter[SW_2LO_Filter_Num] + regNum;
                regNum = regNum << AT2_LENGTH;
                regNum = AT2_Num + regNum;
                regNum = regNum << SW_3LO_LENGTH;
                regNum = SW_3LO_1_2[SW_3LO_1_2_Num] + regNum;
                regNum = regNum << SW_9_10_LENGTH;
                regNum = SW_9_10[SW_9_10_Num] + regNum;
                regNum = regNum << SW_7_8_LENGTH;
                regNum = SW_7_8[SW_7_8_Num] + regNum;
                regNum = regNum << SW_6_LENGTH;
                regNum = SW_6[SW_6_Num] + regNum;
                regNum = regNum << SW_5_LENGTH;
                regNum = SW_5[SW_5_Num] + regNum;
                regNum = regNum << SW_4_LENGTH;
                regNum = SW_4[SW_4_Num] + regNum;
                regNum = regNum << SW_3_LENGTH;
                regNum = SW_3[SW_3_Num] + regNum;
                regNum = regNum << PRE_SEL_3_4_LENGTH;
                regNum = PRE_SEL_3_4[PRE_SEL_3_4_Num] + regNum;
                regNum = regNum << PRE_SEL_1_2_LENGTH;
                regNum = PRE_SEL_1_2[PRE_SEL_1_2_Num] + regNum;

                string SendOut_String = System.Convert.ToString(regNum, 16);
                Write_Data(SendOut_String, RfControl_address);
            }
            /// <summary>
            /// Sends two fixed DAC setup words. Each is preceded by send mask 4 and, in trigger
            /// mode, followed by command word 1.
            /// </summary>
            public void DAC_Initial()
            {
                string Send_Trigger = "00000004";
                string Reset = "00000001";
                string SendOut_String = "00380001";
                string SendOut_End = "0030000F";

                Write_Data(Send_Trigger, Send_Mask_address);
                Write_Data(SendOut_String, DAC_RAM_address);
                if (TriggerOrInstantMode == true)
                {
                    Write_Data(Reset, Command_Reg_address);
                }
                Write_Data(Send_Trigger, Send_Mask_address);
                Write_Data(SendOut_End, DAC_RAM_address);
                if (TriggerOrInstantMode == true)
                {
                    Write_Data(Reset, Command_Reg_address);
                }
                
            }
            /// <summary>
            /// Builds one DAC word: mode 3 in the bits above the channel, the three-bit channel
            /// DAC_Num, then the value in the low 16 bits. Channel 2 with value 32768 gives (26
            /// &lt;&lt; 16) + 0x8000 = 0x1A8000. DAC_Num must be 0–3 to index DAC_value.
            /// </summary>
            public void DAC_Write(int DAC_Num)
            {
                string Send_Trigger = "00000004";
                string Reset = "00000001";
                long regNum;
                // Forced to 3 on every call, so the mode bits are the same for every channel.
                DAC_Mode = 3;
                Write_Data(Send_Trigger, Send_Mask_address);
                regNum = DAC_Mode;
                regNum = regNum << DAC_ADDRESS_LENGTH;
                regNum = DAC_Num + regNum;
                regNum = regNum << DAC_DATA_LENGTH;
                // Casting decimal to long truncates any fraction. A value above 0xFFFF adds into
                // the channel bits.
                regNum = (long)DAC_value[DAC_Num] + regNum;

                string SendOut_String = System.Convert.ToString(regNum, 16);
                Write_Data(SendOut_String, DAC_RAM_address);    
                if (TriggerOrInstantMode == true)
                {
                    Write_Data(Reset, Command_Reg_address);
                }
            }
            /// <summary>
            /// Like DAC_Initial but for the trigger DAC. Each of the two fixed words is preceded by
            /// DAC_MASK as the send mask and DAC_COMMAND_RAM on the command register.
            /// </summary>
            public void RfTriggerDac_Initial()
            {
                string Reset_Trigger = "00000001";
                string SendOut_String1 = "00380001";
                string SendOut_End = "0030000F";

                Write_Data(DAC_MASK, Send_Mask_address);
                Write_Data(DAC_COMMAND_RAM, Command_Reg_address);
                Write_Data(SendOut_String1, RFTriggerDac_address);
                if (TriggerOrInstantMode == true)
                {
                    Write_Data(Reset_Trigger, Command_Reg_address);
                }
                Write_Data(DAC_MASK, Send_Mask_address);
                Write_Data(DAC_COMMAND_RAM, Command_Reg_address);
                Write_Data(SendOut_End, RFTriggerDac_address);
                if (TriggerOrInstantMode == true)
                {
                    Write_Data(Reset_Trigger, Command_Reg_address);
                }
            }
            /// <summary>
            /// Sends RfTriggerDacValue[1], truncated to a whole number, as the trigger-DAC word.
            /// LPF_MASK is sent as the send mask and DAC_COMMAND_RAM as the command before it.
            /// </summary>
            public void RfTriggerDac_Write()
            {
                string Reset_Trigger = "00000001";

                Write_Data(LPF_MASK, Send_Mask_address);
                Write_Data(DAC_COMMAND_RAM, Command_Reg_address);
                long regNum = (long)RfTriggerDacValue[1];
                string SendOut_String = System.Convert.ToString(regNum, 16);
                Write_Data(SendOut_String, RFTriggerDac_address);
                if (TriggerOrInstantMode == true)
                {
                    Write_Data(Reset_Trigger, Command_Reg_address);
                }
            }
            public double RfTriggerOut_read()
            {
                string ReadResult = Read_Data(Status_Reg_address);
                int Statusreg_int = System.Convert.ToInt32(ReadResult, 16);
                // Returns 1.0 when status bit 4 (0x10) is set and 0.0 otherwise.
                int TriggerOut_int = Statusreg_int & 0x10;
                if (TriggerOut_int == 0x10)
                    return 1;
                else
                    return 0;
            }
            /// <summary>
            /// Formats ABUS_Read_Voltage right-aligned in nine characters with three decimals.
            /// Channels 16 and 39 are converted to degrees as (V − 0.5) * 100, so 0.75 V prints as
            /// "   25.000 Degree". A failed read (−999) goes through the same conversion.
            /// </summary>
            public string ABUS_Read()
            {
                double abusval = ABUS_Read_Voltage();
                string returnstr;
                if (ABUS_Select == 16 || ABUS_Select == 39)
                {
                    abusval = (abusval - 0.5) * 100;
                    returnstr = string.Format("{0,9:F3}", abusval) + " Degree";
                }
                else
                {
                    returnstr = string.Format("{0,9:F3}", abusval) + " V";
                }
                return returnstr;
            }
            /// <summary>
            /// Sets the analog-bus mux for ABUS_Select, triggers a conversion through the debug
            /// registers, polls for completion and scales the reading to volts. After a message
            /// box, returns −999 when the done bit does not appear.
            /// </summary>
            public double ABUS_Read_Voltage()
            {
                string Reset_Trigger = "00000001";
                int ABUS_MUX_NUM = 16;
                int ADC_AVG = 8;
                int ABUS_READ = 0;
                int ABUS_MUX = 0;
                int ABUS_EN = 0;
                int ADC_DIV = 0;
                int ABUS_ADR = 0;
                string SendOut_String = "";
                double realvalue = 0;
                int abusselectnum = ABUS_Select;
                // Three encodings. Channels 0–15 set READ and use the channel as the address.
                // Channels 16–23 set MUX with address channel − 16. Channels 24 and up use address
                // 0 and put channel − 24 into ADC_DIV (0x21 gives 9, 39 gives 15). ADC_DIV is four
                // bits wide, so channels above 39 add into the fields above it.
                if (abusselectnum < ABUS_MUX_NUM)
                {
                    ABUS_MUX = 0;
                    ABUS_READ = 1;
                    ABUS_EN = 1;
                    ADC_DIV = 5;
                    ABUS_ADR = abusselectnum;
                }
                else if (abusselectnum > ABUS_MUX_NUM - 1 && abusselectnum < ADC_AVG + ABUS_MUX_NUM)
                {
                    ABUS_MUX = 1;
                    ABUS_READ = 0;
                    ABUS_EN = 1;
                    ADC_DIV = 5;
                    ABUS_ADR = abusselectnum - ABUS_MUX_NUM;
                }
                else
                {
                    ABUS_MUX = 0;
                    ABUS_READ = 0;
                    ABUS_EN = 1;
                    ADC_DIV = abusselectnum - ADC_AVG - ABUS_MUX_NUM;
                    ABUS_ADR = 0;
                }
                // A new Register_Debug is created on every call and pointed at the shared link, so
                // this does not depend on the debug object created in Ininitial_Analyzer.
                Register_Debug mydebug = new Register_Debug();
                Register_Debug.myFTDI = myFTDI;
                mydebug.Write_Data(LPF_MASK, mydebug.Debug_ABUS_address);
                // Layout from bit 0: ADC_DIV 0–3, ABUS_EN 4, ABUS_ADR 5–8, ABUS_READ 9, ABUS_MUX
                // 10. Channel 0 gives 0x215, channel 16 gives 0x415, and channel 0x21 gives 0x19.
                long tempreg = ABUS_MUX;
                tempreg = tempreg << 1;
                tempreg = tempreg + ABUS_READ;
                tempreg = tempreg << 4;
                tempreg = tempreg + ABUS_ADR;
                tempreg = tempreg << 1;
                tempreg = tempreg + ABUS_EN;
                tempreg = tempreg << 4;
                tempreg = tempreg + ADC_DIV;

                SendOut_String = System.Convert.ToString(tempreg, 16);
                // The mux word goes to this class's ABUS_Control_address; the trigger and the
                // status poll below use the debug register set.
                Write_Data(SendOut_String, ABUS_Control_address);

                mydebug.Write_Data(Reset_Trigger, mydebug.Command_Reg_address);
                int ReadOutSuccess = 0;
                // Polls debug status bit 0 up to 10 times, 100 ms apart. Empty reads are skipped
                // instead of parsed, so a dropped reply just costs one retry.
                for (int i = 0; i < 10; i++)
                {

                    SendOut_String = mydebug.Read_Data(mydebug.Status_Reg_address);
                    if (SendOut_String != "")
                    {
                        int Statusreg_int = Convert.ToInt32(SendOut_String, 16);
                        if ((Statusreg_int & 0x01) == 0x01)
                        {
                            ReadOutSuccess = 1;
                            break;
                        }
                    }
                    Thread.Sleep(100);
                }
                // On timeout the ABUS value register is never read.
                if (ReadOutSuccess == 0)
                {
                    MessageBox.Show("Read Status Register failed");
                    return -999;
                }
                
                SendOut_String = mydebug.Read_Data(mydebug.ABUS_Value_address);
                double result = Convert.ToInt64(SendOut_String, 16);
                // Scales the raw count linearly onto −10 to +10: 0 gives −10 V, 0x8000 gives 0 V,
                // and 0xC000 gives 5 V.
                realvalue = result * 20 / 65536 - 10;
                return realvalue;
            }
            /// <summary>
            /// Decide the Band number based on the Fc.
            /// </summary> 
            public void BandCheck()
            {
                // Each board has its own ordered chain of range tests, and the first match wins. A
                // boundary listed in two ranges therefore goes to the lower band: on Cannon20,
                // 3200 is band 5. Out-of-range input throws and leaves iBandnum as it was.
                int iband = 0;
                if (mBandLock == false)
                {
                    switch (mDNCBoardVersion)
                    {
                        case BoardVersion.Beagle20:
                            //interpreter the band number for the macro inputfreq
                            if (inputfreq >= 10 && inputfreq <= 1000)
                            {
                                iband = 0;
                            }
                            else if (inputfreq > 1000 && inputfreq <= 2110)
                            {
                                iband = 1;
                            }
                            else if (inputfreq > 2110 && inputfreq <= 3200)
                            {
                                iband = 2;
                            }
                            else if (inputfreq > 3200 && inputfreq <= 3900)
                            {
                                iband = 3;
                            }
                            else if (inputfreq > 3900 && inputfreq <= 4500)
                            {
                                iband = 4;
                            }
                            else if (inputfreq > 4500 && inputfreq <= 6100)
                            {
                                iband = 5;
                            }
                            else
                            {
                                throw new Exception("Input frequency Out of range");
                            }
                            break;
                        case BoardVersion.Beagle22:
                            if (inputfreq >= 10 && inputfreq < 600)
                            {
                                iband = 0;
                            }
                            else if (inputfreq >= 600 && inputfreq <= 800)
                            {
                                iband = 1;
                            }
                            else if (inputfreq > 800 && inputfreq <= 1000)
                            {
                                iband = 2;
                            }
                            else if (inputfreq > 1000 && inputfreq <= 2110)
                            {
                                iband = 3;
                            }
                            else if (inputfreq > 2110 && inputfreq <= 3200)
                            {
                                iband = 4;
                            }
                            else if (inputfreq > 3200 && inputfreq <= 3900)
                            {
                                iband = 5;
                            }
                            else if (inputfreq > 3900 && inputfreq <= 4500)
                            {
                                iband = 6;
                            }
                            else if (inputfreq >= 4500 && inputfreq <= 6100)
                            {
                                // The WLAN flag splits 5650–6100 off as band 8. Without it, the
                                // whole top range is band 7. 4500 itself is already taken as band
                                // 6 by the test before.
                                if (inputfreq >= 5650 && inputfreq <= 6100 && mIsWLAN11ACSpecial == true)
                                    iband = 8;
                                else
                                    iband = 7;
                            }
                            else
                            {
                                throw new Exception("Input frequency Out of range");
                            }
                            break;
                        // Cannon20 tops out at 6000, so its WLAN band 11 covers only 5650–6000.
                        case BoardVersion.Cannon20:
                            if (inputfreq >= 10 && inputfreq <= 230)
                            {
                                iband = 0;
                            }
                            else if (inputfreq > 230 && inputfreq <= 510)
                            {
                                iband = 1;
                            }
                            else if (inputfreq > 510 && inputfreq <= 820)
                            {
                                iband = 2;
                            }
                            else if (inputfreq > 820 && inputfreq <= 1000)
                            {
                                iband = 3;
                            }
                            else if (inputfreq > 1000 && inputfreq <= 2110)
                            {
                                iband = 4;
                            }
                            else if (inputfreq > 2110 && inputfreq <= 3200)
                            {
                                iband = 5;
                            }
                            else if (inputfreq >= 3200 && inputfreq <= 3310)
                            {
                                iband = 6;
                            }
                            else if (inputfreq >= 3310 && inputfreq <= 3620)
                            {
                                iband = 7;
                            }
                            else if (inputfreq >= 3620 && inputfreq <= 3900)
                            {
                                iband = 8;
                            }
                            else if (inputfreq >= 3900 && inputfreq <= 4500)
                            {
                                iband = 9;
                            }
                            else if (inputfreq >= 4500 && inputfreq <= 6000)
                            {
                                if (inputfreq >= 5650 && inputfreq <= 6100 && mIsWLAN11ACSpecial == true)
                                    iband = 11;
                                else
                                    iband = 10;
                            }
                            else
                            {
                                throw new Exception("Input frequency Out of range");
                            }
                            break;
                        // Cannon25 numbers its bands 0–5 and 7–10. Band 7 is 3000–3900, and
                        // 5650–6000 is band 10 whatever the WLAN flag says.
                        case BoardVersion.Cannon25:
                            if (inputfreq >= 10 && inputfreq <= 230)
                            {
                                iband = 0;
                            }
                            else if (inputfreq > 230 && inputfreq <= 510)
                            {
                                iband = 1;
                            }
                            else if (inputfreq > 510 && inputfreq <= 820)
                            {
                                iband = 2;
                            }
                            else if (inputfreq > 820 && inputfreq <= 1000)
                            {
                                iband = 3;
                            }
                            else if (inputfreq > 1000 && inputfreq <= 1800)
                            {
                                iband = 4;
                            }
                            else if (inputfreq > 1800 && inputfreq <= 3000)
                            {
                                iband = 5;
                            }
                            else if (inputfreq > 3000 && inputfreq <= 3900)
                            {
                                iband = 7;
                            }
                            else if (inputfreq > 3900 && inputfreq <= 4500)
                            {
                                iband = 8;
                            }
                            else if (inputfreq > 4500 && inputfreq <= 5650)
                            {
                                iband = 9;
                            }
                            else if (inputfreq > 5650 && inputfreq <= 6000)
                            {
                                iband = 10;
                            }
                            else
                            {
                                throw new Exception("Input frequency Out of range");
                            }
                            break;
                        // A BoardVersion value outside the four named ones leaves iband at 0.
                        default:
                            break;
                    }
                    // Stored only on success and only when the band is not locked.
                    iBandnum = iband;
                }
            }
            /// <summary>
            /// Changing the mode reprograms the LOs immediately when connected, and both branches
            /// recompute LO2 through InputFreq_to_VCOfreq. Except when tuning is switched on for a
            /// Cannon board, LO1 is then reset to 6800 and re-sent. That replaces any LO1 value a
            /// previous tuning plan set.
            /// </summary>
            public bool LOTuningMode
            {
                get
                {
                    return mLOTuningMode;
                }
                set
                {
                    mLOTuningMode = value;
                    if (mDNCConnected == true)
                    {
                        if (mLOTuningMode == true && (DNCBoardVersion == BoardVersion.Cannon20 || DNCBoardVersion == BoardVersion.Cannon25))
                        {
                            InputFreq_to_VCOfreq();
                        }
                        else
                        {
                            InputFreq_to_VCOfreq();
                            LO1_value[0] = 6800;
                            LO1_Output_set();
                        }
                    }
                }
            }
            /// <summary>
            /// Computes the LO2 frequency (comb) for inputfreq from the board and band, then
            /// programs it. Beagle boards use fixed plans. Cannon boards take the second IF from
            /// the IF selector indices; in LO tuning mode they snap LO2 to a 2.5 grid and retune
            /// LO1 and the reported second IF to absorb the rounding.
            /// </summary>
            public void InputFreq_to_VCOfreq()
            {
                decimal IFfreq = 1700;
                decimal IFfreq2nd = 300;
                decimal comb = 50;
                decimal VCO1LO = 6800;
                decimal VCO2LO = 6795;
                decimal LO1freq = 6795;
                decimal IFfreq1st = 1697.5m;
                decimal themixedvco = 50;
                decimal IFfreq2ndTuned = 300;
                // May throw before anything is written. With BandLock on, the previous band is
                // reused even if inputfreq has moved.
                BandCheck();  
                switch (mDNCBoardVersion)
                {
                    // Beagle20 examples: band 0 at 500 gives 500 + 1700 − 300 = 1900; band 5 at
                    // 5000 gives 6800 − 5000 + 300 = 2100.
                    case BoardVersion.Beagle20:
                        switch (iBandnum)
                        {        
                            case 0:
                                comb = inputfreq + IFfreq - IFfreq2nd;
                                break;
                            case 1:
                                comb = inputfreq + IFfreq2nd;
                                break;
                            case 2:
                                comb = inputfreq - IFfreq2nd;
                                break;
                            case 3:
                                comb = inputfreq - IFfreq + IFfreq2nd;
                                break;
                            case 4:
                                comb = VCO1LO - inputfreq - IFfreq2nd;
                                break;
                            case 5:
                                comb = VCO1LO - inputfreq + IFfreq2nd;
                                break;
                            default:
                                comb = inputfreq + IFfreq - IFfreq2nd;
                                break;
                        }
                        break;
                    case BoardVersion.Beagle22:
                        // Band 1 on Beagle22 uses a second IF of 260, which also becomes
                        // CFoutputFreq.
                        if (iBandnum == 1)
                            IFfreq2nd = 260;
                        switch (iBandnum)
                        {
                            case 0:
                                comb = inputfreq + IFfreq - IFfreq2nd;
                                break;
                            case 1:
                                comb = inputfreq + IFfreq2nd;
                                break;
                            case 2:
                                comb = inputfreq + IFfreq - IFfreq2nd;
                                break;
                            case 3:
                                comb = inputfreq + IFfreq2nd;
                                break;
                            case 4:
                                comb = inputfreq - IFfreq2nd;
                                break;
                            case 5:
                                comb = inputfreq - IFfreq + IFfreq2nd;
                                break;
                            case 6:
                                comb = VCO1LO - inputfreq - IFfreq2nd;
                                break;
                            case 7:
                            case 8:
                                comb = VCO1LO - inputfreq + IFfreq2nd;
                                break;
                            default:
                                comb = inputfreq + IFfreq - IFfreq2nd;
                                break;
                        }
                        break;
                    case BoardVersion.Cannon20:
                        // Both selectors at index 2 give 325, both at 3 give 275, and any other
                        // pairing gives 300. On Cannon boards InputFreq_to_Channelswitch does not
                        // change these indices, so they come from the caller.
                        if (IF_SEL_1_2_Num == 2 && IF_SEL_3_4_Num == 2)
                        {
                            IFfreq2nd = 325;
                        }
                        else if (IF_SEL_1_2_Num == 3 && IF_SEL_3_4_Num == 3)
                        {
                            IFfreq2nd = 275;
                        }
                        else
                        {
                            IFfreq2nd = 300;
                        }
                        switch (iBandnum)
                        {
                            case 0:
                                comb = inputfreq + IFfreq + IFfreq2nd;
                                if (LOTuningMode == true)
                                {
                                    // Rounds comb to the nearest multiple of 2.5 and moves a
                                    // result that lands on a multiple of 25 up by 2.5. Input 100
                                    // with a second IF of 300: comb 2100 becomes 2102.5, the tuned
                                    // second IF is 302.5, and LO1 is 3400.
                                    themixedvco = (decimal)Math.Floor((double)comb / 2.5 + 0.5) * 2.5m;
                                    if (themixedvco % 25 == 0)
                                    {
                                        themixedvco += 2.5m;
                                    }
                                    IFfreq1st = IFfreq;
                                    IFfreq2ndTuned = -IFfreq1st + themixedvco - inputfreq;
                                    LO1freq = IFfreq1st * 2;
                                }
                                break;
                            case 2:
                                comb = inputfreq + IFfreq + IFfreq2nd;
                                if (LOTuningMode == true)
                                {
                                    themixedvco = (decimal)Math.Floor((double)comb / 2.5 + 0.5) * 2.5m;
                                    IFfreq1st = IFfreq;
                                    IFfreq2ndTuned = -IFfreq1st + themixedvco - inputfreq;
                                    LO1freq = IFfreq1st * 2;
                                }
                                break;
                            case 1:
                            case 3:
                                comb = inputfreq + IFfreq - IFfreq2nd;
                                if (LOTuningMode == true)
                                {
                                    themixedvco = (decimal)Math.Floor((double)comb / 2.5 + 0.5) * 2.5m;
                                    IFfreq1st = IFfreq;
                                    IFfreq2ndTuned = IFfreq1st - themixedvco + inputfreq;
                                    LO1freq = IFfreq1st * 2;
                                }
                                break;                            
                            // Band 4 example: input 1500.3 gives comb 1800.3, rounded to 1800, a
                            // tuned second IF of 299.7 and LO1 3400.
                            case 4:
                                comb = inputfreq + IFfreq2nd;
                                if (LOTuningMode == true)
                                {
                                    themixedvco = (decimal)Math.Floor((double)comb / 2.5 + 0.5) * 2.5m;
                                    IFfreq2ndTuned = themixedvco - inputfreq;
                                    IFfreq1st = IFfreq;
                                    LO1freq = IFfreq1st * 2;
                                }
                                break;
                            case 5:
                                comb = inputfreq - IFfreq2nd;
                                if (LOTuningMode == true)
                                {
                                    themixedvco = (decimal)Math.Floor((double)comb / 2.5 + 0.5) * 2.5m;
                                    if (themixedvco % 25 == 0)
                                    {
                                        themixedvco += 2.5m;
                                    }
                                    IFfreq2ndTuned = inputfreq - themixedvco;
                                    IFfreq1st = IFfreq;
                                    LO1freq = IFfreq1st * 2;
                                }
                                break;
                            case 6:
                            case 8:
                                comb = inputfreq - IFfreq + IFfreq2nd;
                                if (LOTuningMode == true)
                                {
                                    themixedvco = (decimal)Math.Floor((double)comb / 2.5 + 0.5) * 2.5m;
                                    IFfreq1st = IFfreq;
                                    IFfreq2ndTuned = IFfreq1st + themixedvco - inputfreq;
                                    LO1freq = IFfreq1st * 2;
                                }
                                break;
                            case 7 :
                                comb = inputfreq + IFfreq2nd;
                                if (LOTuningMode == true)
                                {
                                    themixedvco = (decimal)Math.Floor((double)comb / 2.5 + 0.5) * 2.5m;
                                    if (themixedvco % 25 == 0)
                                    {
                                        themixedvco += 2.5m;
                                    }
                                    IFfreq2ndTuned = themixedvco - inputfreq;
                                    IFfreq1st = IFfreq;
                                    LO1freq = IFfreq1st * 2;
                                }
                                break;
                            // In bands 9–11 the plan starts from 6795 and LO1 takes the half-sum
                            // instead. Input 4000 with a second IF of 300: comb 2495 (already on
                            // the grid), LO1 (2495 + 4000 + 300) / 2 = 3397.5. IFfreq2ndTuned is
                            // not assigned in these bands, so CFoutputFreq reports its initial
                            // 300.
                            case 9:
                                comb = VCO1LO - inputfreq - IFfreq2nd;
                                if (LOTuningMode == true)
                                {
                                    comb = VCO2LO - inputfreq - IFfreq2nd;
                                    themixedvco = (decimal)Math.Floor((double)comb / 2.5 + 0.5) * 2.5m;
                                    IFfreq1st = IFfreq;
                                    LO1freq = (themixedvco + inputfreq + IFfreq2nd) / 2;
                                }
                                break;
                            case 10:
                            case 11:
                                comb = VCO1LO - inputfreq + IFfreq2nd;
                                if (LOTuningMode == true)
                                {
                                    comb = VCO2LO - inputfreq + IFfreq2nd;
                                    themixedvco = (decimal)Math.Floor((double)comb / 2.5 + 0.5) * 2.5m;
                                    IFfreq1st = IFfreq;
                                    LO1freq = (themixedvco + inputfreq - IFfreq2nd) / 2;
                                }
                                break;
                            default:
                                comb = inputfreq + IFfreq - IFfreq2nd;
                                break;
                        }
                        break;
                          
                    case BoardVersion.Cannon25:
                        if (IF_SEL_1_2_Num == 2 && IF_SEL_3_4_Num == 2)
                        {
                            IFfreq2nd = 325;
                        }
                        else if (IF_SEL_1_2_Num == 3 && IF_SEL_3_4_Num == 3)
                        {
                            IFfreq2nd = 275;
                        }
                        else
                        {
                            IFfreq2nd = 300;
                        }
                        switch (iBandnum)
                        {
                            case 0:
                                comb = inputfreq + IFfreq + IFfreq2nd;
                                if (LOTuningMode == true)
                                {
                                    themixedvco = (decimal)Math.Floor((double)comb / 2.5 + 0.5) * 2.5m;
                                    if (themixedvco % 25 == 0)
                                    {
                                        themixedvco += 2.5m;
                                    }
                                    IFfreq1st = IFfreq;
                                    IFfreq2ndTuned = -IFfreq1st + themixedvco - inputfreq;
                                    LO1freq = IFfreq1st * 2;
                                }
                                break;
                            case 2:
                                comb = inputfreq + IFfreq + IFfreq2nd;
                                if (LOTuningMode == true)
                                {
                                    themixedvco = (decimal)Math.Floor((double)comb / 2.5 + 0.5) * 2.5m;
                                    IFfreq1st = IFfreq;
                                    IFfreq2ndTuned = -IFfreq1st + themixedvco - inputfreq;
                                    LO1freq = IFfreq1st * 2;
                                }
                                break;
                            case 1:
                            case 3:
                                comb = inputfreq + IFfreq - IFfreq2nd;
                                if (LOTuningMode == true)
                                {
                                    themixedvco = (decimal)Math.Floor((double)comb / 2.5 + 0.5) * 2.5m;
                                    IFfreq1st = IFfreq;
                                    IFfreq2ndTuned = IFfreq1st - themixedvco + inputfreq;
                                    LO1freq = IFfreq1st * 2;
                                }
                                break;
                            case 4:
                                comb = inputfreq + IFfreq2nd + IFfreq;
                                if (LOTuningMode == true)
                                {
                                    themixedvco = (decimal)Math.Floor((double)comb / 2.5 + 0.5) * 2.5m;
                                    IFfreq2ndTuned = themixedvco - inputfreq - IFfreq;
                                    IFfreq1st = IFfreq;
                                    LO1freq = IFfreq1st * 2;
                                }
                                break;
                            case 5:
                                comb = inputfreq + IFfreq - IFfreq2nd;
                                if (LOTuningMode == true)
                                {
                                    themixedvco = (decimal)Math.Floor((double)comb / 2.5 + 0.5) * 2.5m;
                                    if (themixedvco % 25 == 0)
                                    {
                                        themixedvco += 2.5m;
                                    }
                                    IFfreq2ndTuned = inputfreq + IFfreq - themixedvco;
                                    IFfreq1st = IFfreq;
                                    LO1freq = IFfreq1st * 2;
                                }
                                break;
                            case 6:
                            case 7:
                                comb = inputfreq - IFfreq2nd - IFfreq;
                                if (LOTuningMode == true)
                                {
                                    themixedvco = (decimal)Math.Floor((double)comb / 2.5 + 0.5) * 2.5m;
                                    IFfreq2ndTuned = -themixedvco + inputfreq - IFfreq;
                                    IFfreq1st = IFfreq;
                                    LO1freq = IFfreq1st * 2;
                                }
                                break;
                            // Bands 8 and 9 fix LO1 at 6800 / 2 = 3400 and put the rounding offset
                            // into the tuned second IF.
                            case 8:
                            case 9:
                                comb = VCO1LO - inputfreq + IFfreq - IFfreq2nd;
                                if (LOTuningMode == true)
                                {
                                    comb = VCO1LO - inputfreq + IFfreq - IFfreq2nd;
                                    themixedvco = (decimal)Math.Floor((double)comb / 2.5 + 0.5) * 2.5m;
                                    IFfreq1st = IFfreq;
                                    LO1freq = VCO1LO / 2;
                                    IFfreq2ndTuned = LO1freq * 2 - inputfreq + IFfreq1st - themixedvco;
                                }
                                break;
                            case 10:
                                comb = VCO1LO - inputfreq + IFfreq2nd;
                                if (LOTuningMode == true)
                                {
                                    comb = VCO1LO - inputfreq + IFfreq2nd;
                                    themixedvco = (decimal)Math.Floor((double)comb / 2.5 + 0.5) * 2.5m;
                                    IFfreq1st = IFfreq;
                                    LO1freq = VCO1LO / 2;
                                    IFfreq2ndTuned = themixedvco - LO1freq * 2 + inputfreq;
                                }
                                break;
                            default:
                                comb = inputfreq + IFfreq - IFfreq2nd;
                                break;
                        }
                        break;
                }
                // LO1 is sent only in tuning mode on a Cannon board. Otherwise LO1 keeps its
                // current setting, and only LO2 is sent with the unrounded comb.
                if ((DNCBoardVersion == BoardVersion.Cannon20 || DNCBoardVersion == BoardVersion.Cannon25) && LOTuningMode == true)
                {
                    // CFoutputFreq reports the tuned second IF, so callers see the offset left by
                    // the 2.5 rounding.
                    mCFoutputFreq = (double)IFfreq2ndTuned;
                    LO2_PLL_value[0] = themixedvco;
                    LO2_PLL_Output_set();
                    LO1_value[0] = LO1freq;
                    LO1_Output_set();
                }
                else
                {
                    mCFoutputFreq = (double)IFfreq2nd;
                    LO2_PLL_value[0] = comb;
                    LO2_PLL_Output_set();
                }
            }
               
            /// <summary>
            /// Picks the LO2 filter index from frequency thresholds (Beagle 800/1500/2200, Cannon
            /// 600/1500/3000) and writes RF control. Beagle at 1900 gives index 2 (value 13);
            /// Cannon at 3000 gives index 3 (value 7).
            /// </summary>
            public void VCOfreq_to_SW_2LO_Filter(decimal VCOfreq)
            {
                switch (mDNCBoardVersion)
                {
                    case BoardVersion.Beagle20:
                    case BoardVersion.Beagle22:
                        if (VCOfreq < 800)
                        {
                            SW_2LO_Filter_Num = 0;
                        }
                        else if (VCOfreq >= 800 && VCOfreq < 1500)
                        {
                            SW_2LO_Filter_Num = 1;
                        }
                        else if (VCOfreq >= 1500 && VCOfreq < 2200)
                        {
                            SW_2LO_Filter_Num = 2;
                        }
                        else
                        {
                            SW_2LO_Filter_Num = 3;
                        }
                        break;
                    case BoardVersion.Cannon20:
                    case BoardVersion.Cannon25:

                        if (VCOfreq < 600)
                        {
                            SW_2LO_Filter_Num = 0;
                        }
                        else if (VCOfreq >= 600 && VCOfreq < 1500)
                        {
                            SW_2LO_Filter_Num = 1;
                        }
                        else if (VCOfreq >= 1500 && VCOfreq < 3000)
                        {
                            SW_2LO_Filter_Num = 2;
                        }
                        else
                        {
                            SW_2LO_Filter_Num = 3;
                        }
                        break;
                    default:
                        break;
                }
                RfControl_Write();
            }
            /// <summary>
            /// Looks up AT2 and the VCO attenuation (element 6) for the current LO2 frequency, then
            /// sends RF control. RfControl_Write throws if the table yields a value that is not a
            /// 0.5 step within 0–31.5.
            /// </summary>
            public void VCOfreq_to_AT2()
            {
                double vcofreq = (double)LO2_PLL_value[0];
                AT2 = myLO_to_AT2.compensation(vcofreq);
                LO2_PLL_value[6] = (decimal)myLO_to_AT2.vcoattcompensation(vcofreq);
                RfControl_Write();
            }
            /// <summary>
            /// Cannon25 and any unnamed version share the Cannon20 file. A load error only shows a
            /// message, and execution continues.
            /// </summary>
            public void VCOfreq_to_AT2_cal_data_read()
            {
                string calcsv;
                switch (mDNCBoardVersion)
                {
                    case BoardVersion.Beagle20:
                        calcsv = Application.StartupPath + "\\csv\\Analyzer_2LO_AT2_compensation.csv";
                        break;
                    case BoardVersion.Beagle22:
                        calcsv = Application.StartupPath + "\\csv\\DNCAT2_Bealge22.csv";
                        break;
                    case BoardVersion.Cannon20:
                        calcsv = Application.StartupPath + "\\csv\\DNCAT2_Cannon20.csv";
                        break;
                    case BoardVersion.Cannon25:
                        calcsv = Application.StartupPath + "\\csv\\DNCAT2_Cannon20.csv";
                        break;
                    default:
                        calcsv = Application.StartupPath + "\\csv\\DNCAT2_Cannon20.csv";
                        break;
                }

                try
                {
                    myLO_to_AT2.readcaldata(calcsv);
                }
                catch (Exception ce)
                {
                    MessageBox.Show("\\csv\\Analyzer_2LO_AT2_compensation.csv File error" + ce.ToString());
                }
            }
            /// <summary>
            /// Calibrates AT2 for each frequency in the compensation table. At each point it sets
            /// LO2 and its VCO attenuation, then bisects AT2 until the analog-bus reading lies
            /// inside that point's limits. Finally it writes the AT2 values found back to the
            /// board's CSV. Returns false, without writing the file, if one point cannot be brought
            /// into range.
            /// </summary>
            public bool VCOlevelCalibration()
            {
                string calcsv;
                switch (mDNCBoardVersion)
                {
                    case BoardVersion.Beagle20:
                        calcsv = Application.StartupPath + "\\csv\\Analyzer_2LO_AT2_compensation.csv";
                        break;
                    case BoardVersion.Beagle22:
                        calcsv = Application.StartupPath + "\\csv\\DNCAT2_Bealge22.csv";
                        break;
                    case BoardVersion.Cannon20:
                        calcsv = Application.StartupPath + "\\csv\\DNCAT2_Cannon20.csv";
                        break;
                    case BoardVersion.Cannon25:
                        calcsv = Application.StartupPath + "\\csv\\DNCAT2_Cannon20.csv";
                        break;
                    default:
                        calcsv = Application.StartupPath + "\\csv\\DNCAT2_Cannon20.csv";
                        break;
                }
                // Cleared so that LO2_PLL_Output_set keeps the trial AT2 and the table's vcoatt
                // value. It is set back to true on both the success and failure returns.
                AT2Calibratedflag = false;
                VCOfreq_to_AT2_cal_data_read();
                // Channel 0x21 (33) is encoded by ABUS_Read_Voltage as ADC_DIV 9 with address 0;
                // ABUS_Select is left at 0x21 afterwards.
                ABUS_Select = 0x21;
                // The loop stops one short of the table length, so the last row is not visited.
                for (int i = 0; i < myLO_to_AT2.outputfreq.Length - 1; i++)
                {
                    LO2_PLL_value[0] = (decimal)myLO_to_AT2.outputfreq[i];
                    LO2_PLL_value[6] = (decimal)myLO_to_AT2.vcoatt[i];
                    // AT2Calibratedflag is false here, so this call does not replace AT2 or
                    // element 6 from the table.
                    LO2_PLL_Output_set();
                    // The search starts at 16 within the bounds 0–31.5.
                    AT2 = 16;
                    RfControl_Write();
                    double vea0 = ABUS_Read_Voltage();
                    double upatt = 31.5;
                    double downatt = 0;
                    // Limits the number of adjustments per point; see the decrement below.
                    int retry = 30;
                    string errormsg;
                    // Loops until the reading lies within [abuslowlimit, abushighlimit] for this
                    // point.
                    while (vea0 < myLO_to_AT2.abuslowlimit[i] || vea0 > myLO_to_AT2.abushighlimit[i])
                    {
                        // retry starts at 30 and is decremented before the test, so at most 29
                        // adjustments are tried per point.
                        retry--;
                        if (retry == 0)
                        {
                            errormsg = string.Format(" LO2 frequency " + "{0}" + " can't be adjusted to required level " + "{1}-{2}" + " V", myLO_to_AT2.outputfreq[i], myLO_to_AT2.abuslowlimit[i], myLO_to_AT2.abushighlimit[i]);
                            MessageBox.Show(errormsg);
                            AT2Calibratedflag = true;
                            return false;
                        }
                        // A reading below the low limit pulls the upper bound down to AT2;
                        // otherwise the lower bound rises to AT2.
                        if (vea0 < myLO_to_AT2.abuslowlimit[i])
                            upatt = AT2;
                        else
                            downatt = AT2;
                        // The sum is truncated before halving, so AT2 stays a multiple of 0.5.
                        // From 16, a low reading gives 8 and a high reading gives (int)47.5 / 2 =
                        // 23.5.
                        AT2 = (int)(upatt + downatt) / 2.0;
                        RfControl_Write();
                        Thread.Sleep(10);
                        vea0 = ABUS_Read_Voltage();
                    }
                    // Only points that reached their limits get here; the AT2 found is stored for
                    // that frequency.
                    myLO_to_AT2.freq_comp[i] = AT2;
                }
                // Written to the same board-specific CSV that VCOfreq_to_AT2_cal_data_read loads.
                myLO_to_AT2.writedata(calcsv);
                AT2Calibratedflag = true;
                return true;
            }
            /// <summary>
            /// Sets every path switch index for the band of inputfreq, then writes both RF
            /// registers. The Beagle tables also reset both IF selectors to index 1; the Cannon
            /// tables leave the IF selectors alone and set IF2ndFilter_Num instead. SW_11_Num is 0
            /// in every case.
            /// </summary>
            public void InputFreq_to_Channelswitch()
            {
                //interpreter the band number for the macro inputfreq
                BandCheck();
                switch (mDNCBoardVersion)
                {
                    case BoardVersion.Beagle20:
                        switch (iBandnum)
                        {
                            case 0:
                                SW_3_Num = 1;
                                SW_4_Num = 1;
                                SW_5_Num = 1;
                                SW_6_Num = 1;
                                SW_7_8_Num = 1;
                                SW_9_10_Num = 1;
                                SW_11_Num = 0;
                                PRE_SEL_1_2_Num = 0;
                                PRE_SEL_3_4_Num = 0;
                                IF_SEL_1_2_Num = 1;
                                IF_SEL_3_4_Num = 1;
                                SW_3LO_1_2_Num = 0;
                                break;
                            case 1:
                                SW_3_Num = 0;
                                SW_4_Num = 0;
                                SW_5_Num = 1;
                                SW_6_Num = 1;
                                SW_7_8_Num = 0;
                                SW_9_10_Num = 0;
                                SW_11_Num = 0;
                                PRE_SEL_1_2_Num = 1;
                                PRE_SEL_3_4_Num = 1;
                                IF_SEL_1_2_Num = 1;
                                IF_SEL_3_4_Num = 1;
                                SW_3LO_1_2_Num = 1;
                                break;
                            case 2:
                                SW_3_Num = 0;
                                SW_4_Num = 0;
                                SW_5_Num = 1;
                                SW_6_Num = 1;
                                SW_7_8_Num = 0;
                                SW_9_10_Num = 0;
                                SW_11_Num = 0;
                                PRE_SEL_1_2_Num = 1;
                                PRE_SEL_3_4_Num = 1;
                                IF_SEL_1_2_Num = 1;
                                IF_SEL_3_4_Num = 1;
                                SW_3LO_1_2_Num = 1;
                                break;
                            case 3:
                                SW_3_Num = 1;
                                SW_4_Num = 1;
                                SW_5_Num = 1;
                                SW_6_Num = 1;
                                SW_7_8_Num = 1;
                                SW_9_10_Num = 1;
                                SW_11_Num = 0;
                                PRE_SEL_1_2_Num = 1;
                                PRE_SEL_3_4_Num = 1;
                                IF_SEL_1_2_Num = 1;
                                IF_SEL_3_4_Num = 1;
                                SW_3LO_1_2_Num = 0;
                                break;
                            case 4:
                                SW_3_Num = 0;
                                SW_4_Num = 0;
                                SW_5_Num = 0;
                                SW_6_Num = 0;
                                SW_7_8_Num = 0;
                                SW_9_10_Num = 0;
                                SW_11_Num = 0;
                                PRE_SEL_1_2_Num = 2;
                                PRE_SEL_3_4_Num = 2;
                                IF_SEL_1_2_Num = 1;
                                IF_SEL_3_4_Num = 1;
                                SW_3LO_1_2_Num = 1;
                                break;
                            case 5:
                                SW_3_Num = 0;
                                SW_4_Num = 0;
                                SW_5_Num = 1;
                                SW_6_Num = 1;
                                SW_7_8_Num = 0;
                                SW_9_10_Num = 0;
                                SW_11_Num = 0;
                                PRE_SEL_1_2_Num = 3;
                                PRE_SEL_3_4_Num = 3;
                                IF_SEL_1_2_Num = 1;
                                IF_SEL_3_4_Num = 1;
                                SW_3LO_1_2_Num = 1;
                                break;
                            default:
                                SW_3_Num = 1;
                                SW_4_Num = 1;
                                SW_5_Num = 1;
                                SW_6_Num = 1;
                                SW_7_8_Num = 1;
                                SW_9_10_Num = 1;
                                SW_11_Num = 0;
                                PRE_SEL_1_2_Num = 0;
                                PRE_SEL_3_4_Num = 0;
                                IF_SEL_1_2_Num = 1;
                                IF_SEL_3_4_Num = 1;
                                SW_3LO_1_2_Num = 0;
                                break;
                        }
                        break;
                    case BoardVersion.Beagle22:
                        switch (iBandnum)
                        {
                            case 0:
                                SW_3_Num = 1;
                                SW_4_Num = 1;
                                SW_5_Num = 1;
                                SW_6_Num = 1;
                                SW_7_8_Num = 1;
                                SW_9_10_Num = 1;
                                SW_11_Num = 0;
                                PRE_SEL_1_2_Num = 0;
                                PRE_SEL_3_4_Num = 0;
                                IF_SEL_1_2_Num = 1;
                                IF_SEL_3_4_Num = 1;
                                SW_3LO_1_2_Num = 0;
                                break;
                            case 1:
                                SW_3_Num = 1;
                                SW_4_Num = 1;
                                SW_5_Num = 1;
                                SW_6_Num = 1;
                                SW_7_8_Num = 0;
                                SW_9_10_Num = 0;
                                SW_11_Num = 0;
                                PRE_SEL_1_2_Num = 0;
                                PRE_SEL_3_4_Num = 0;
                                IF_SEL_1_2_Num = 1;
                                IF_SEL_3_4_Num = 1;
                                SW_3LO_1_2_Num = 0;
                                break;
                            case 2:
                                SW_3_Num = 1;
                                SW_4_Num = 1;
                                SW_5_Num = 1;
                                SW_6_Num = 1;
                                SW_7_8_Num = 1;
                                SW_9_10_Num = 1;
                                SW_11_Num = 0;
                                PRE_SEL_1_2_Num = 0;
                                PRE_SEL_3_4_Num = 0;
                                IF_SEL_1_2_Num = 1;
                                IF_SEL_3_4_Num = 1;
                                SW_3LO_1_2_Num = 0;
                                break;
                            case 3:
                                SW_3_Num = 0;
                                SW_4_Num = 0;
                                SW_5_Num = 1;
                                SW_6_Num = 1;
                                SW_7_8_Num = 0;
                                SW_9_10_Num = 0;
                                SW_11_Num = 0;
                                PRE_SEL_1_2_Num = 1;
                                PRE_SEL_3_4_Num = 1;
                                IF_SEL_1_2_Num = 1;
                                IF_SEL_3_4_Num = 1;
                                SW_3LO_1_2_Num = 1;
                                break;
                            case 4:
                                SW_3_Num = 0;
                                SW_4_Num = 0;
                                SW_5_Num = 1;
                                SW_6_Num = 1;
                                SW_7_8_Num = 0;
                                SW_9_10_Num = 0;
                                SW_11_Num = 0;
                                PRE_SEL_1_2_Num = 1;
                                PRE_SEL_3_4_Num = 1;
                                IF_SEL_1_2_Num = 1;
                                IF_SEL_3_4_Num = 1;
                                SW_3LO_1_2_Num = 1;
                                break;
                            case 5:
                                SW_3_Num = 1;
                                SW_4_Num = 1;
                                SW_5_Num = 1;
                                SW_6_Num = 1;
                                SW_7_8_Num = 1;
                                SW_9_10_Num = 1;
                                SW_11_Num = 0;
                                PRE_SEL_1_2_Num = 1;
                                PRE_SEL_3_4_Num = 1;
                                IF_SEL_1_2_Num = 1;
                                IF_SEL_3_4_Num = 1;
                                SW_3LO_1_2_Num = 0;
                                break;
                            case 6:
                                SW_3_Num = 0;
                                SW_4_Num = 0;
                                SW_5_Num = 0;
                                SW_6_Num = 0;
                                SW_7_8_Num = 0;
                                SW_9_10_Num = 0;
                                SW_11_Num = 0;
                                PRE_SEL_1_2_Num = 2;
                                PRE_SEL_3_4_Num = 2;
                                IF_SEL_1_2_Num = 1;
                                IF_SEL_3_4_Num = 1;
                                SW_3LO_1_2_Num = 1;
                                break;
                            // Beagle22 bands 7 and 8 differ only in SW_6 and PRE_SEL_3_4: 1 and 3
                            // against 0 and 2.
                            case 7:
                                SW_3_Num = 0;
                                SW_4_Num = 0;
                                SW_5_Num = 1;
                                SW_7_8_Num = 0;
                                SW_9_10_Num = 0;
                                SW_11_Num = 0;
                                PRE_SEL_1_2_Num = 3;
                                IF_SEL_1_2_Num = 1;
                                IF_SEL_3_4_Num = 1;
                                SW_3LO_1_2_Num = 1;
                                SW_6_Num = 1;
                                PRE_SEL_3_4_Num = 3;
                                break;
                            case 8:
                                SW_3_Num = 0;
                                SW_4_Num = 0;
                                SW_5_Num = 1;
                                SW_7_8_Num = 0;
                                SW_9_10_Num = 0;
                                SW_11_Num = 0;
                                PRE_SEL_1_2_Num = 3;
                                IF_SEL_1_2_Num = 1;
                                IF_SEL_3_4_Num = 1;
                                SW_3LO_1_2_Num = 1;
                                SW_6_Num = 0;
                                PRE_SEL_3_4_Num = 2;
                                break;
                            default:
                                SW_3_Num = 1;
                                SW_4_Num = 1;
                                SW_5_Num = 1;
                                SW_6_Num = 1;
                                SW_7_8_Num = 1;
                                SW_9_10_Num = 1;
                                SW_11_Num = 0;
                                PRE_SEL_1_2_Num = 0;
                                PRE_SEL_3_4_Num = 0;
                                IF_SEL_1_2_Num = 1;
                                IF_SEL_3_4_Num = 1;
                                SW_3LO_1_2_Num = 0;
                                break;
                        }
                        break;
                    case BoardVersion.Cannon20:
                        
                        // Cannon20 pairs bands 0/2, 1/3 and 6/8, which share switch indices. Bands
                        // 0 and 2 are the only ones that select IF2ndFilter_Num 0.
                        switch (iBandnum)
                        {
                            case 0:
                            case 2:
                                SW_3_Num = 1;
                                SW_4_Num = 1;
                                SW_5_Num = 1;
                                SW_6_Num = 1;
                                SW_7_8_Num = 1;
                                SW_9_10_Num = 1;
                                SW_11_Num = 0;
                                PRE_SEL_1_2_Num = 0;
                                PRE_SEL_3_4_Num = 0;
                                SW_3LO_1_2_Num = 0;
                                IF2ndFilter_Num = 0;
                                break;
                                
                            case 1:
                            case 3:
                                SW_3_Num = 1;
                                SW_4_Num = 1;
                                SW_5_Num = 1;
                                SW_6_Num = 1;
                                SW_7_8_Num = 1;
                                SW_9_10_Num = 1;
                                SW_11_Num = 0;
                                PRE_SEL_1_2_Num = 0;
                                PRE_SEL_3_4_Num = 0;
                                SW_3LO_1_2_Num = 0;
                                IF2ndFilter_Num = 1;
                                break;
                                
                            case 4:
                                SW_3_Num = 0;
                                SW_4_Num = 0;
                                SW_5_Num = 1;
                                SW_6_Num = 1;
                                SW_7_8_Num = 0;
                                SW_9_10_Num = 0;
                                SW_11_Num = 0;
                                PRE_SEL_1_2_Num = 1;
                                PRE_SEL_3_4_Num = 1;
                                SW_3LO_1_2_Num = 1;
                                IF2ndFilter_Num = 1;
                                break;
                            case 5:
                                SW_3_Num = 0;
                                SW_4_Num = 0;
                                SW_5_Num = 1;
                                SW_6_Num = 1;
                                SW_7_8_Num = 0;
                                SW_9_10_Num = 0;
                                SW_11_Num = 0;
                                PRE_SEL_1_2_Num = 1;
                                PRE_SEL_3_4_Num = 1;
                                SW_3LO_1_2_Num = 1;
                                IF2ndFilter_Num = 1;
                                break;
                            case 6:
                            case 8:
                                SW_3_Num = 1;
                                SW_4_Num = 1;
                                SW_5_Num = 1;
                                SW_6_Num = 1;
                                SW_7_8_Num = 1;
                                SW_9_10_Num = 1;
                                SW_11_Num = 0;
                                PRE_SEL_1_2_Num = 1;
                                PRE_SEL_3_4_Num = 1;
                                SW_3LO_1_2_Num = 0;
                                IF2ndFilter_Num = 1;
                                break;
                            case 7:
                                SW_3_Num = 1;
                                SW_4_Num = 1;
                                SW_5_Num = 1;
                                SW_6_Num = 1;
                                SW_7_8_Num = 0;
                                SW_9_10_Num = 0;
                                SW_11_Num = 0;
                                PRE_SEL_1_2_Num = 1;
                                PRE_SEL_3_4_Num = 1;
                                SW_3LO_1_2_Num = 1;
                                IF2ndFilter_Num = 1;
                                break;
                            case 9:
                                SW_3_Num = 0;
                                SW_4_Num = 0;
                                SW_5_Num = 0;
                                SW_6_Num = 0;
                                SW_7_8_Num = 0;
                                SW_9_10_Num = 0;
                                SW_11_Num = 0;
                                PRE_SEL_1_2_Num = 2;
                                PRE_SEL_3_4_Num = 2;
                                SW_3LO_1_2_Num = 1;
                                IF2ndFilter_Num = 1;
                                break;
                            case 10:
                                SW_3_Num = 0;
                                SW_4_Num = 0;
                                SW_5_Num = 1;
                                SW_7_8_Num = 0;
                                SW_9_10_Num = 0;
                                SW_11_Num = 0;
                                PRE_SEL_1_2_Num = 3;
                                SW_3LO_1_2_Num = 1;
                                IF2ndFilter_Num = 1;
                                SW_6_Num = 1;
                                PRE_SEL_3_4_Num = 3;
                                break;
                            case 11:
                                SW_3_Num = 0;
                                SW_4_Num = 0;
                                SW_5_Num = 1;
                                SW_7_8_Num = 0;
                                SW_9_10_Num = 0;
                                SW_11_Num = 0;
                                PRE_SEL_1_2_Num = 3;
                                SW_3LO_1_2_Num = 1;
                                IF2ndFilter_Num = 1;
                                SW_6_Num = 0;
                                PRE_SEL_3_4_Num = 2;
                                break;
                            default:
                                SW_3_Num = 1;
                                SW_4_Num = 1;
                                SW_5_Num = 1;
                                SW_6_Num = 1;
                                SW_7_8_Num = 1;
                                SW_9_10_Num = 1;
                                SW_11_Num = 0;
                                PRE_SEL_1_2_Num = 0;
                                PRE_SEL_3_4_Num = 0;
                                SW_3LO_1_2_Num = 0;
                                IF2ndFilter_Num = 1;
                                break;
                        }
                        break;
                    case BoardVersion.Cannon25:

                        // Cannon25 selects IF2ndFilter_Num 0 for bands 0, 2, 4, 6 and 7. There is
                        // no default, so a band outside 0–10 leaves every index from the previous
                        // call.
                        switch (iBandnum)
                        {
                            case 0:
                            case 2:
                                SW_3_Num = 1;
                                SW_4_Num = 1;
                                SW_5_Num = 1;
                                SW_6_Num = 1;
                                SW_7_8_Num = 1;
                                SW_9_10_Num = 1;
                                SW_11_Num = 0;
                                PRE_SEL_1_2_Num = 0;
                                PRE_SEL_3_4_Num = 0;
                                SW_3LO_1_2_Num = 0;
                                IF2ndFilter_Num = 0;
                                break;

                            case 1:
                            case 3:
                                SW_3_Num = 1;
                                SW_4_Num = 1;
                                SW_5_Num = 1;
                                SW_6_Num = 1;
                                SW_7_8_Num = 1;
                                SW_9_10_Num = 1;
                                SW_11_Num = 0;
                                PRE_SEL_1_2_Num = 0;
                                PRE_SEL_3_4_Num = 0;
                                SW_3LO_1_2_Num = 0;
                                IF2ndFilter_Num = 1;
                                break;

                            case 4:
                                SW_3_Num = 0;
                                SW_4_Num = 0;
                                SW_5_Num = 1;
                                SW_6_Num = 1;
                                SW_7_8_Num = 1;
                                SW_9_10_Num = 1;
                                SW_11_Num = 0;
                                PRE_SEL_1_2_Num = 1;
                                PRE_SEL_3_4_Num = 1;
                                SW_3LO_1_2_Num = 0;
                                IF2ndFilter_Num = 0;
                                break;
                            case 5:
                                SW_3_Num = 0;
                                SW_4_Num = 0;
                                SW_5_Num = 1;
                                SW_6_Num = 1;
                                SW_7_8_Num = 1;
                                SW_9_10_Num = 1;
                                SW_11_Num = 0;
                                PRE_SEL_1_2_Num = 1;
                                PRE_SEL_3_4_Num = 1;
                                SW_3LO_1_2_Num = 0;
                                IF2ndFilter_Num = 1;
                                break;
                            case 6:
                                SW_3_Num = 0;
                                SW_4_Num = 0;
                                SW_5_Num = 1;
                                SW_6_Num = 1;
                                SW_7_8_Num = 1;
                                SW_9_10_Num = 1;
                                SW_11_Num = 0;
                                PRE_SEL_1_2_Num = 1;
                                PRE_SEL_3_4_Num = 1;
                                SW_3LO_1_2_Num = 0;
                                IF2ndFilter_Num = 0;
                                break;
                            case 7:
                                SW_3_Num = 1;
                                SW_4_Num = 1;
                                SW_5_Num = 1;
                                SW_6_Num = 1;
                                SW_7_8_Num = 1;
                                SW_9_10_Num = 1;
                                SW_11_Num = 0;
                                PRE_SEL_1_2_Num = 1;
                                PRE_SEL_3_4_Num = 1;
                                SW_3LO_1_2_Num = 0;
                                IF2ndFilter_Num = 0;
                                break;
                            case 8:
                                SW_3_Num = 0;
                                SW_4_Num = 0;
                                SW_5_Num = 0;
                                SW_6_Num = 0;
                                SW_7_8_Num = 1;
                                SW_9_10_Num = 1;
                                SW_11_Num = 0;
                                PRE_SEL_1_2_Num = 2;
                                PRE_SEL_3_4_Num = 2;
                                SW_3LO_1_2_Num = 0;
                                IF2ndFilter_Num = 1;
                                break;
                            case 9:
                                SW_3_Num = 0;
                                SW_4_Num = 0;
                                SW_5_Num = 1;
                                SW_7_8_Num = 1;
                                SW_9_10_Num = 1;
                                SW_11_Num = 0;
                                PRE_SEL_1_2_Num = 3;
                                SW_3LO_1_2_Num = 0;
                                IF2ndFilter_Num = 1;
                                SW_6_Num = 1;
                                PRE_SEL_3_4_Num = 3;
                                break;
                            case 10:
                                SW_3_Num = 0;
                                SW_4_Num = 0;
                                SW_5_Num = 1;
                                SW_7_8_Num = 0;
                                SW_9_10_Num = 0;
                                SW_11_Num = 0;
                                PRE_SEL_1_2_Num = 3;
                                SW_3LO_1_2_Num = 1;
                                IF2ndFilter_Num = 1;
                                SW_6_Num = 0;
                                PRE_SEL_3_4_Num = 2;
                                break;
                        }
                        break;
                    default:
                        break;
                }
                // Both registers are rewritten even when only some indices changed.
                RfAtten_Write();
                RfControl_Write();
            }
            /// <summary>
            /// Sends command word 1, the same word the other methods send after their data in
            /// trigger mode.
            /// </summary>
            public void Send_Trigger()
            {
                Write_Data("00000001", Command_Reg_address);
            }
            //------------------Private function list------------------------//
            private string ComLODataHMC(int ReadorWrite, int LO_Address, int Data)
            {
                // Builds a 32-bit LO word: the read flag in bit 31, the register in bits 25–30,
                // the data starting at bit 1, and bit 0 zero. Register 0x03 with data 68 gives
                // 0x06000088, returned as "6000088". Data wider than 24 bits overlaps the register
                // field.
                int didnotcare = 0;
                int temp2 = 0;
                temp2 |= ReadorWrite << 31;
                temp2 |= LO_Address << 25;
                temp2 |= Data << 1;
                temp2 |= didnotcare;
                string s = System.Convert.ToString(temp2, 16);
                return s;
            }
            private byte[] String_To_DataBuffer(string DataBuffer_string, int Register_Address, int Read_Write_Flag)
            {
                // Builds a frame for Write_Data or Read_Data: a leading 1 shifted left by 3, then
                // the six-bit address, then the read/write flag. Writes add the 32 data bits;
                // every frame ends with three zero bits and is stored most significant byte first.
                long temp = 0;

                temp |= 1;
                temp <<= ADDED_CLOCK; 

                temp = temp << REGISTER_ADDRESS_BIT_LENGTH;
                temp += Register_Address;

                temp <<= READ_WRITE_Flag_BIT_LENGTH;
                temp += Read_Write_Flag;

                // Write path, for example "0F" to address 0x09: the header ((8 << 6) + 9) << 1 is
                // 0x412. Shifting left 32 and adding 0xF, then shifting left 3, gives
                // 0x209000000078, the bytes 20 90 00 00 00 78.
                if ((DataBuffer_string != "") && (Read_Write_Flag == WRITE_Flag))
                {
                    byte[] DataBuffer;
                    // More than eight hex digits cannot fit the 32-bit data field. A one-byte
                    // array is returned, which Write_Data treats as a failure.
                    if (DataBuffer_string.Length > REGISTER_BYTE_LENGTH * 2)
                    {
                        MessageBox.Show("Input Data is not matched with Bit_length");
                        DataBuffer = new byte[1];
                        return DataBuffer;
                    }
                    temp = temp << REGISTER_BYTE_LENGTH * 8;
                    temp = temp + System.Convert.ToInt64(DataBuffer_string, 16);
                    DataBuffer = new byte[DATABUFFER_BYTE_LENGTH];
                    temp <<= 3;

                    for (int i = 0; i < DataBuffer.Length; i++)
                    {
                        DataBuffer[DataBuffer.Length - i - 1] = (byte)(temp >> (i * 8));
                    }
                    return DataBuffer;
                }
                else
                {
                    // Read path: the 11-bit header shifted left by 3 fits in two bytes. Status_Reg
                    // 0x2D gives ((8 << 6) + 45) << 1, plus 1, = 0x45B, then 0x22D8, the bytes 22
                    // D8.
                    temp <<= 3;

                    byte[] DataBuffer = new byte[REGISTER_BYTE_LENGTH /2];

                    for (int i = 0; i < DataBuffer.Length; i++)
                    {
                        DataBuffer[DataBuffer.Length - i - 1] = (byte)(temp >> (i * 8));
                    }
                    return DataBuffer;
                }
            }    
            //------------------Public function list------------------------//
            /// <summary>
            /// Write data to analyzer via FTDI. thr input string is the hex input.
            /// Step1: Write the register address bit 
            /// Step2: Write the read/write flag bit (Write = 0 and Read = 1)
            /// Step3: MSB is first 
            /// </summary> 
            /// <param name="DataBuffer_string"> 
            /// The String ofHex value.
            /// </param>
            /// <param name="Register_Address"> 
            /// The Register Address want to configure .
            /// </param> 
            public int Write_Data(string DataBuffer_string,int Register_Address)
            {
                // Returns 1 after handing the frame to myFTDI.Send_data. Returns 0, after a
                // message box, on empty input, a non-hex character, or a frame that could not be
                // built. The methods in this class do not check the result.
                int success = 1;
                int fail = 0;
                if (DataBuffer_string != "")
                {
                    for (int i = 0; i < DataBuffer_string.Length; i++)
                    {
                        // Allowed characters are 0–9, A–F and a–f (ASCII 0x30–0x39, 0x41–0x46,
                        // 0x61–0x66). Lowercase is needed because the packed words built here come
                        // from Convert.ToString, which produces lowercase hex.
                        if (DataBuffer_string[i] > 0x2F && DataBuffer_string[i] < 0x3A || DataBuffer_string[i] > 0x40 && DataBuffer_string[i] < 0x47 || DataBuffer_string[i] > 0x60 && DataBuffer_string[i] < 0x67)
                        {
                            
                        }
                        else
                        {
                            MessageBox.Show("Input String error");
                            return fail;
                        }
                    }
                    byte[] DataBuffer = String_To_DataBuffer(DataBuffer_string, Register_Address, WRITE_Flag);
                    // A one-byte buffer is how String_To_DataBuffer signals too much data; a
                    // normal write frame is six bytes.
                    if (DataBuffer.Length > 1)
                    {
                        myFTDI.Send_data(DATABUFFER_BIT_LENGTH, DataBuffer, 1, 1, 0, 3);
                    }
                    else
                    {
                        MessageBox.Show("Input String Covert to Data_Buffer fail");
                        return fail;
                    }
                }
                else
                {
                    MessageBox.Show("No Input Data");
                    return fail;
                }
                return success;
            }
            /// <summary>
            /// Read data to analyzer via FTDI. The result is returned by the hex string.
            /// Step1: Write the register address bit 
            /// Step2: Write the read/write flag bit (Write = 0 and Read = 1)
            /// Step3: MSB is first 
            /// Data Bits total length is 13bits
            /// </summary> 
            /// <param name="Register_Address"> 
            /// The Register Address want to configure .
            /// </param> 
            /// <return>The Hex String value.             
            /// </return>
            public string Read_Data(int Register_Address)
            {
                // Sends the two-byte read frame and turns each returned byte into two uppercase
                // hex digits. A null reply gives "", which ABUS_Read_Voltage tests for before
                // parsing.
                string DataBuffer_string_return = "";
                byte[] DataBuffer = String_To_DataBuffer("", Register_Address, READ_Flag);
                byte[] DataBuffer_return = myFTDI.Read_data(READ_BIT_LENGTH, DataBuffer, REGISTER_BYTE_LENGTH * 8, 1, VE, CS, 1, 3);
                if (DataBuffer_return != null)
                {
                    for (int i = 0; i < DataBuffer_return.Length; i++)
                    {
                        DataBuffer_string_return += DataBuffer_return[i].ToString("X2");
                    }
                }
                return DataBuffer_string_return;
            }
        }
    }
