/*
 * Decides whether a sign's retroreflectivity readings meet their minimums and writes the verdict
 * back to the database. RetroMins turns letter color, background color, the ATSM type codes, a
 * bold flag and an overhead flag into minimum readings by scanning small tables built inside the
 * method, with -1 meaning no minimum was found; its wider overloads add auxiliary-color minimums.
 * PassedRetroTest compares readings with those minimums and, where a red part meets a white part,
 * also requires a whole-number white-to-red ratio of at least 3; each wider overload checks its
 * extra color and then calls the next narrower one. ValidateRetroMeasurements runs both for every
 * row a stored procedure returns and picks the overload by which auxiliary minimums are not -1.
 */
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using System;
using System.Linq;

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    public static class RetroUtils
    {
        #region MinData

        /// <summary>
        /// Fixed thresholds read by IsBoldSign and by the red/white ratio checks in every
        /// PassedRetroTest overload.
        /// </summary>
        private static class RetroMinData
        {
            /// <summary>
            /// A width or height of 48 or more makes a sign bold when the units argument equals
            /// Units_IN.
            /// </summary>
            public const Int32 sizeForBold_in = 48;
            public const Int32 SizeForBold_mm = 1200;
            /// <summary>
            /// Units codes compared with the units argument of IsBoldSign; any other code makes
            /// IsBoldSign return false whatever the size.
            /// </summary>
            public const Int32 Units_IN = 1;
            public const Int32 Units_MM = 2;
            /// <summary>
            /// Smallest allowed quotient of the white reading over the red reading, taken after
            /// integer division, so 44 / 15 = 2 fails while 45 / 15 = 3 passes.
            /// </summary>
            public const Int32 RedWhiteRatio = 3;
        }

        #endregion MinData

        #region Methods

        public static Boolean IsBoldSign(String mutcd, Int16 width, Int16 height, Int16 units)
        {
            Boolean bold = false;
            // Each dimension is compared only with the threshold for its own units code: 36 x 48
            // with units 1 is bold, 900 x 900 with units 2 is not because neither side reaches
            // 1200.
            if ((units == RetroMinData.Units_IN && (width >= RetroMinData.sizeForBold_in || height >= RetroMinData.sizeForBold_in)) ||
                (units == RetroMinData.Units_MM && (width >= RetroMinData.SizeForBold_mm || height >= RetroMinData.SizeForBold_mm)))
            {
                bold = true;
            }
            return bold;
        }

        /// <summary>
        /// Determines if readings pass or fail.
        /// This overload deals with auxiliary and second auxiliary colors.
        /// </summary>
        /// <param name="backgroundMin"></param>
        /// <param name="legendMin"></param>
        /// <param name="backgroundRating"></param>
        /// <param name="legendRating"></param>
        /// <param name="backgroundColor">The color of the background as a DBConfigDomain for RetroReflectiveDlg.</param>
        /// <param name="legendColor">The color of the legend as a DBConfigDomain for RetroReflectiveDlg.</param>
        /// <param name="auxiliaryMin"></param>
        /// <param name="auxiliaryRating"></param>
        /// <param name="auxiliaryColor">The color of the auxiliary as a DBConfigDomain for RetroReflectiveDlg.</param>
        /// <param name="auxiliaryMin2"></param>
        /// <param name="auxiliaryRating2"></param>
        /// <param name="auxiliaryColor2">The color of the second auxiliary as a DBConfigDomain for RetroReflectiveDlg.</param>
        /// <returns></returns>
        public static Boolean PassedRetroTest(Int16 backgroundMin,
                                                         Int16 legendMin,
                                                         Int16 backgroundRating,
                                                         Int16 legendRating,
                                                         Byte backgroundColor,
                                                         Byte legendColor,
                                                         Int16 auxiliaryMin,
                                                         Int16 auxiliaryRating,
                                                         Int16 auxiliaryColor,
                                                         Int16 auxiliaryMin2,
                                                         Int16 auxiliaryRating2,
                                                         Int16 auxiliaryColor2)
        {
            // The result stays false unless one of the branches below sets it, so a second
            // auxiliary reading under its minimum fails the sign without any other reading being
            // looked at.
            Boolean passed = false;

            // After the second auxiliary passes, every path also calls the nine-argument overload,
            // which checks the first auxiliary and then the background and legend.
            if (auxiliaryRating2 >= auxiliaryMin2)
            {
                // Red/white pairings with the second auxiliary are tried in a fixed order: first
                // auxiliary, then background, then legend. Only the first pairing that matches
                // sets the ratio rule, so a red first auxiliary with a white second one means no
                // ratio against the background is asked for here.
                if (auxiliaryColor == (Int16)RetroMeasurementEntity.ColorType.Red &&
                    auxiliaryColor2 == (Int16)RetroMeasurementEntity.ColorType.White)
                {
                    // Integer division of the white reading by the red one: second auxiliary 60
                    // over first auxiliary 20 gives 3, which meets the ratio; the auxiliaryRating
                    // > 0 test makes a zero red reading fail before the division runs.
                    if (auxiliaryRating > 0 && (auxiliaryRating2 / auxiliaryRating >= RetroMinData.RedWhiteRatio) &&
                        RetroUtils.PassedRetroTest(backgroundMin, legendMin, backgroundRating,
                                       legendRating, backgroundColor, legendColor,
                                       auxiliaryMin, auxiliaryRating, auxiliaryColor))
                    {
                        passed = true;
                    }
                }
                else if (auxiliaryColor == (Int16)RetroMeasurementEntity.ColorType.White &&
                         auxiliaryColor2 == (Int16)RetroMeasurementEntity.ColorType.Red)
                {
                    // Here the first auxiliary is the white part, so the quotient is reversed:
                    // first auxiliary 90 over second auxiliary 25 gives 3, and the sign passes if
                    // the narrower checks also pass.
                    if ((auxiliaryRating / auxiliaryRating2 >= RetroMinData.RedWhiteRatio) &&
                        RetroUtils.PassedRetroTest(backgroundMin, legendMin, backgroundRating,
                                       legendRating, backgroundColor, legendColor,
                                       auxiliaryMin, auxiliaryRating, auxiliaryColor))
                    {
                        passed = true;
                    }
                }
                else if (backgroundColor == (Int16)RetroMeasurementEntity.ColorType.Red &&
                         auxiliaryColor2 == (Int16)RetroMeasurementEntity.ColorType.White)
                {
                    // Red background against a white second auxiliary; a zero background reading
                    // fails through the backgroundRating > 0 test instead of dividing.
                    if (backgroundRating > 0 && (auxiliaryRating2 / backgroundRating >= RetroMinData.RedWhiteRatio) &&
                        RetroUtils.PassedRetroTest(backgroundMin, legendMin, backgroundRating,
                                       legendRating, backgroundColor, legendColor,
                                       auxiliaryMin, auxiliaryRating, auxiliaryColor))
                    {
                        passed = true;
                    }
                }
                else if (backgroundColor == (Int16)RetroMeasurementEntity.ColorType.White &&
                         auxiliaryColor2 == (Int16)RetroMeasurementEntity.ColorType.Red)
                {
                    // White background against a red second auxiliary: background 100 over
                    // auxiliary 40 gives 2, which fails even when every reading meets its minimum.
                    if ((backgroundRating / auxiliaryRating2 >= RetroMinData.RedWhiteRatio) &&
                        RetroUtils.PassedRetroTest(backgroundMin, legendMin, backgroundRating,
                                       legendRating, backgroundColor, legendColor,
                                       auxiliaryMin, auxiliaryRating, auxiliaryColor))
                    {
                        passed = true;
                    }
                }
                else if (legendColor == (Int16)RetroMeasurementEntity.ColorType.Red &&
                         auxiliaryColor2 == (Int16)RetroMeasurementEntity.ColorType.White)
                {
                    // Red legend against a white second auxiliary, with the second auxiliary as
                    // the numerator.
                    if ((auxiliaryRating2 / legendRating >= RetroMinData.RedWhiteRatio) &&
                        RetroUtils.PassedRetroTest(backgroundMin, legendMin, backgroundRating,
                                       legendRating, backgroundColor, legendColor,
                                       auxiliaryMin, auxiliaryRating, auxiliaryColor))
                    {
                        passed = true;
                    }
                }
                else if (legendColor == (Int16)RetroMeasurementEntity.ColorType.White &&
                         auxiliaryColor2 == (Int16)RetroMeasurementEntity.ColorType.Red)
                {
                    // White legend against a red second auxiliary, with the legend as the
                    // numerator.
                    if ((legendRating / auxiliaryRating2 >= RetroMinData.RedWhiteRatio) &&
                        RetroUtils.PassedRetroTest(backgroundMin, legendMin, backgroundRating,
                                       legendRating, backgroundColor, legendColor,
                                       auxiliaryMin, auxiliaryRating, auxiliaryColor))
                    {
                        passed = true;
                    }
                }
                else
                {
                    // No red/white pairing involves the second auxiliary, so the verdict is that
                    // of the nine-argument overload alone.
                    if (RetroUtils.PassedRetroTest(backgroundMin, legendMin, backgroundRating,
                                       legendRating, backgroundColor, legendColor,
                                       auxiliaryMin, auxiliaryRating, auxiliaryColor))
                    {
                        passed = true;
                    }
                }
            }
            return passed;
        }

        /// <summary>
        /// Determines if readings pass or fail.
        /// This overload deals with auxiliary color. It calls the next overload.
        /// </summary>
        /// <param name="backgroundMin"></param>
        /// <param name="legendMin"></param>
        /// <param name="backgroundRating"></param>
        /// <param name="legendRating"></param>
        /// <param name="backgroundColor">The color of the background as a DBConfigDomain for RetroReflectiveDlg.</param>
        /// <param name="legendColor">The color of the legend as a DBConfigDomain for RetroReflectiveDlg.</param>
        /// <param name="auxiliaryMin"></param>
        /// <param name="auxiliaryRating"></param>
        /// <param name="auxiliaryColor">The color of the auxiliary as a DBConfigDomain for RetroReflectiveDlg.</param>
        /// <returns></returns>
        public static Boolean PassedRetroTest(Int16 backgroundMin, 
                                                         Int16 legendMin, 
                                                         Int16 backgroundRating, 
                                                         Int16 legendRating, 
                                                         Byte backgroundColor, 
                                                         Byte legendColor, 
                                                         Int16 auxiliaryMin, 
                                                         Int16 auxiliaryRating, 
                                                         Int16 auxiliaryColor)
        {
            Boolean passed = false;

            // A first auxiliary reading below its minimum fails at once. When the twelve-argument
            // overload passes along the -1 that RetroMins leaves for an auxiliary color without a
            // value, any reading of -1 or more meets it.
            if (auxiliaryRating >= auxiliaryMin)
            {
                // The auxiliary is paired with the background first, then with the legend; the
                // first matching pairing decides which ratio is needed.
                if (backgroundColor == (Int16)RetroMeasurementEntity.ColorType.Red &&
                    auxiliaryColor == (Int16)RetroMeasurementEntity.ColorType.White)
                {
                    // Red background 20 and white auxiliary 65 give 65 / 20 = 3, which passes the
                    // ratio; a zero background reading fails through the > 0 test instead of
                    // dividing.
                    if(backgroundRating > 0 && (auxiliaryRating / backgroundRating >= RetroMinData.RedWhiteRatio) &&
                        RetroUtils.PassedRetroTest(backgroundMin, legendMin, backgroundRating, 
                                                              legendRating, backgroundColor, legendColor))
                    {
                        passed = true;
                    }                  
                }
                else if (backgroundColor == (Int16)RetroMeasurementEntity.ColorType.White &&
                         auxiliaryColor == (Int16)RetroMeasurementEntity.ColorType.Red)
                {
                    // White background over red auxiliary: background 100 and auxiliary 40 give 2,
                    // which fails the ratio.
                    if((backgroundRating / auxiliaryRating >= RetroMinData.RedWhiteRatio) &&
                        RetroUtils.PassedRetroTest(backgroundMin, legendMin, backgroundRating, 
                                                              legendRating, backgroundColor, legendColor))
                    {
                        passed = true;
                    }                  
                }
                else if (legendColor == (Int16)RetroMeasurementEntity.ColorType.Red &&
                    auxiliaryColor == (Int16)RetroMeasurementEntity.ColorType.White)
                {
                    // Red legend with a white auxiliary puts the auxiliary reading over the legend
                    // reading.
                    if((auxiliaryRating / legendRating >= RetroMinData.RedWhiteRatio) &&
                        RetroUtils.PassedRetroTest(backgroundMin, legendMin, backgroundRating, 
                                                              legendRating, backgroundColor, legendColor))
                    {
                        passed = true;
                    }                  
                }
                else if (legendColor == (Int16)RetroMeasurementEntity.ColorType.White &&
                         auxiliaryColor == (Int16)RetroMeasurementEntity.ColorType.Red)
                {
                    // White legend with a red auxiliary puts the legend reading over the auxiliary
                    // reading.
                    if((legendRating / auxiliaryRating >= RetroMinData.RedWhiteRatio) &&
                        RetroUtils.PassedRetroTest(backgroundMin, legendMin, backgroundRating, 
                                                              legendRating, backgroundColor, legendColor))
                    {
                        passed = true;
                    }                  
                }
                else
                {
                    // No red/white pairing involves the auxiliary, so background and legend alone
                    // decide.
                    if(RetroUtils.PassedRetroTest(backgroundMin, legendMin, backgroundRating, 
                                                              legendRating, backgroundColor, legendColor))
                    {
                        passed = true;
                    }    			
                }
            }
            return passed;
        }

        /// <summary>
        /// Determines if readings pass or fail.
        /// This overload deals with no auxiliary.
        /// </summary>
        /// <param name="backgroundMin"></param>
        /// <param name="legendMin"></param>
        /// <param name="backgroundRating"></param>
        /// <param name="legendRating"></param>
        /// <param name="backgroundColor">The color of the background as a DBConfigDomain for RetroReflectiveDlg.</param>
        /// <param name="legendColor">The color of the legend as a DBConfigDomain for RetroReflectiveDlg.</param>
        /// <returns></returns>
        public static Boolean PassedRetroTest(Int16 backgroundMin,
                                                         Int16 legendMin,
                                                         Int16 backgroundRating, 
                                                         Int16 legendRating, 
                                                         Byte backgroundColor, 
                                                         Byte legendColor)
        {
            Boolean passed = false;

            // Both readings must reach their minimums before any color rule applies; a reading
            // equal to its minimum passes.
            if (backgroundRating >= backgroundMin &&
                legendRating >= legendMin)
            {
                //set passed if contrast passes AND red/white rule is met
                if ((backgroundColor == (int)RetroMeasurementEntity.ColorType.Red) &&
                    (legendColor == (int)RetroMeasurementEntity.ColorType.White))
                {
                    // Red background with a white legend: background 12 and legend 40 give 40 / 12
                    // = 3, which passes; a zero background reading fails instead of dividing.
                    if (backgroundRating > 0 && legendRating / backgroundRating >= RetroMinData.RedWhiteRatio)
                    {
                        passed = true;
                    }
                }
                else if ((backgroundColor == (int)RetroMeasurementEntity.ColorType.White) &&
                         (legendColor == (int)RetroMeasurementEntity.ColorType.Red))
                {
                    // White background with a red legend: the background is the white part, so the
                    // quotient is background over legend.
                    if (backgroundRating / legendRating >= RetroMinData.RedWhiteRatio)
                    {
                        passed = true;
                    }
                }
                else
                {
                    // Every other color pair needs only the two minimums.
                    passed = true;
                }
            }
            return passed;
        }

        /// <summary>
        /// Determines the minimum reading from data table based off ATSM number based off settings from sign and background
        /// </summary>
        /// <param name="bold"></param>
        /// <param name="ATSM_background"></param>
        /// <param name="ATSM_letter"></param>
        /// <param name="backgroundcolor"></param>
        /// <param name="lettercolor"></param>
        /// <param name="overhead"></param>
        /// <param name="auxiliaryColor"></param>
        /// <param name="auxiliaryColor2"></param>
        /// <param name="BackgroundMin"></param>
        /// <param name="LegendMin"></param>
        /// <param name="AuxiliaryMin"></param>
        /// <param name="AuxiliaryMin2"></param>
        public static void RetroMins(bool bold, short ATSM_background, short ATSM_letter, byte backgroundcolor, byte lettercolor, bool overhead, byte auxiliaryColor, byte auxiliaryColor2,
            out short BackgroundMin, out short LegendMin, out short AuxiliaryMin, out short AuxiliaryMin2)
        {
            // The narrower overloads fill the background, legend and first auxiliary minimums;
            // this overload adds only the second auxiliary minimum.
            RetroMins(bold, ATSM_background, ATSM_letter, backgroundcolor, lettercolor, overhead, auxiliaryColor, out BackgroundMin, out LegendMin, out AuxiliaryMin);

            // -1 marks a second auxiliary color with no minimum. Only white (35) and green (7) get
            // one, and ValidateRetroMeasurements reads -1 as a reason to fall back to a narrower
            // PassedRetroTest overload.
            AuxiliaryMin2 = -1;
            if (auxiliaryColor2 == (int)RetroMeasurementEntity.ColorType.White) AuxiliaryMin2 = 35;
            if (auxiliaryColor2 == (int)RetroMeasurementEntity.ColorType.Green) AuxiliaryMin2 = 7;
        }

        /// <summary>
        /// Determines the minimum reading from data table based off ATSM number based off settings from sign and background
        /// </summary>
        /// <param name="bold"></param>
        /// <param name="ATSM_background"></param>
        /// <param name="ATSM_letter"></param>
        /// <param name="backgroundcolor"></param>
        /// <param name="lettercolor"></param>
        /// <param name="overhead"></param>
        /// <param name="auxiliaryColor"></param>
        /// <param name="BackgroundMin"></param>
        /// <param name="LegendMin"></param>
        /// <param name="AuxiliaryMin"></param>
        public static void RetroMins(bool bold, short ATSM_background, short ATSM_letter, byte backgroundcolor, byte lettercolor, bool overhead, byte auxiliaryColor,
            out short BackgroundMin, out short LegendMin, out short AuxiliaryMin)
        {
            RetroMins(bold, ATSM_background, ATSM_letter, backgroundcolor, lettercolor, overhead, out BackgroundMin, out LegendMin);

            // -1 unless the first auxiliary is red (7) or white (50); ValidateRetroMeasurements
            // reads -1 as "no first auxiliary".
            AuxiliaryMin = -1;
            if (auxiliaryColor == (int)RetroMeasurementEntity.ColorType.Red) AuxiliaryMin = 7;
            if (auxiliaryColor == (int)RetroMeasurementEntity.ColorType.White) AuxiliaryMin = 50;
        }

        /// <summary>
        /// Determines the minimum reading from data table based off ATSM number based off settings from sign and background
        /// </summary>
        /// <param name="bold"></param>
        /// <param name="ATSM_background"></param>
        /// <param name="ATSM_letter"></param>
        /// <param name="backgroundcolor"></param>
        /// <param name="lettercolor"></param>
        /// <param name="overhead"></param>
        /// <param name="BackgroundMin"></param>
        /// <param name="LegendMin"></param>
        public static void RetroMins(bool bold, short ATSM_background, short ATSM_letter, byte backgroundcolor, byte lettercolor, bool overhead,
            out short BackgroundMin, out short LegendMin)
        {
            #region tables

            // Type code 12 is looked up as 11, because no table has a row keyed 12; for example,
            // 12 with white letters on a black background reads the 11 row of NightBackgrounds.
            if (ATSM_background == 12) ATSM_background = 11;
            // Column 0 of every table below is the type code a scan matches. Rows run 0 to 5 and
            // then 7 to 11, so code 6, or any code other than 0 to 5 and 7 to 12, finds no row and
            // leaves its minimum at -1, and from code 7 on the row index is one less than the
            // code.
            if (ATSM_letter == 12) ATSM_letter = 11;

            //these are staggered right now ahead of time just so they match the indices in this function
            //because having the staggered columns might suggest they affect it when they don't:
            //COLUMN 3 IS ATS, COLUMN 4 IS MANUFACTURER. If column 1 is unstaggered, that's fine. In retro_reflectivity_data_b.a the columns are in that order, but
            //the lines for high intensity non diamond grade green/blue signs are swapped (purpose unknown) so they say, the 500s 250s then whatever...
            short[,] WhiteLettersRedBackgrounds = new short[11, 5]
            {
                { 0, 999, 999, 999, 999 },
                { 1, 999, 7, 999, 7 },
                { 2, 999, 15, 120, 15 },
                { 3, 999, 25, 120, 15 },
                { 4, 250, 25, 120, 15 },
                { 5, 250, 25, 120, 15 },
                { 7, 250, 25, 120, 15 },
                { 8, 250, 25, 120, 15 },
                { 9, 250, 25, 120, 15 },
                { 10, 250, 25, 120, 15 },
                { 11, 250, 25, 120, 15 }
            };

            //PERTINENT while ignoring contrast ratio, for messing with WhiteLettersRedBackgroundsNoRatio
            short[,] MinReflectWhiteLettersRedBackgroundsNoContrast = new short[11, 5]
            {
                { 0, 999, 3, 999, 999 },
                { 1, 999, 3, 999, 3 },
                { 2, 999, 5, 120, 7 },
                { 3, 999, 12, 120, 7 },
                { 4, 250, 12, 120, 7 },
                { 5, 250, 12, 120, 7 },
                { 7, 250, 12, 120, 7 },
                { 8, 250, 12, 120, 7 },
                { 9, 250, 12, 120, 7 },
                { 10, 250, 12, 120, 7 },
                { 11, 250, 12, 120, 7 }
            };

            // Read only for white letters on background code 8. For code 4 and not overhead, it
            // gives BackgroundMin 5 (column 4) and LegendMin 150 (column 3).
            short[,] RedLettersWhiteBackgrounds = new short[11, 5]
            {
                { 0, 999, 999, 999, 999 },
                { 1, 999, 1, 999, 1 },
                { 2, 999, 5, 150, 5 },
                { 3, 999, 10, 150, 5 },
                { 4, 350, 10, 150, 5 },
                { 5, 350, 10, 150, 5 },
                { 7, 350, 10, 150, 5 },
                { 8, 350, 10, 150, 5 },
                { 9, 350, 10, 150, 5 },
                { 10, 350, 10, 150, 5 },
                { 11, 350, 10, 150, 5 }
            };

            // Read for black letters on yellow or code 7 backgrounds and for yellow letters on
            // black. Codes 0 and 1 hold 999 in every column; codes 2 and up hold 50 in columns 1
            // and 2 and 75 in columns 3 and 4.
            short[,] BlackLettersWhiteBackgrounds = new short[11, 5]
            {
                { 0, 999, 999, 999, 999 },
                { 1, 999, 999, 999, 999 },
                { 2, 50, 50, 75, 75 },
                { 3, 50, 50, 75, 75 },
                { 4, 50, 50, 75, 75 },
                { 5, 50, 50, 75, 75 },
                { 7, 50, 50, 75, 75 },
                { 8, 50, 50, 75, 75 },
                { 9, 50, 50, 75, 75 },
                { 10, 50, 50, 75, 75 },
                { 11, 50, 50, 75, 75 }
            };

            //PERTINENT while ignoring contrast ratio, for messing with RedLettersYellowBackgroundsNoContrast
            short[,] MinReflectRedLettersYellowBackgroundsNoContrast = new short[11, 3]
            {
                { 0, 999, 999 },
                { 1, 35, 7 },
                { 2, 35, 7 },
                { 3, 35, 7 },
                { 4, 35, 7 },
                { 5, 35, 7 },
                { 7, 35, 7 },
                { 8, 35, 7 },
                { 9, 35, 7 },
                { 10, 35, 7 },
                { 11, 35, 7 }
            };

            // One value column: 999 for code 0 and 50 for every other code.
            short[,] NightBackgrounds = new short[11, 2]
            {
                { 0, 999 },
                { 1, 50 },
                { 2, 50 },
                { 3, 50 },
                { 4, 50 },
                { 5, 50 },
                { 7, 50 },
                { 8, 50 },
                { 9, 50 },
                { 10, 50 },
                { 11, 50 }
            };

            #endregion tables

            // Shared scan index, reset to 0 before each second lookup. A scan that reaches 10
            // without a match is treated as "not found" and leaves the output at -1.
            byte i = 0;

            // Both outputs start at -1 and keep it for any letter and background pair the switch
            // does not handle, and for any code no table row matches.
            BackgroundMin = -1;
            LegendMin = -1;

            // The letter color picks the case and the background color picks the table; one table
            // can serve several color pairs with different columns for each pair.
            switch ((Int16)lettercolor)
            {
                case (Int16)RetroMeasurementEntity.ColorType.White:
                    // White on red reads column 2 for the background and column 1 for the legend,
                    // so codes 3 and 3 give BackgroundMin 7 and LegendMin 35.
                    if (backgroundcolor == (Int16)RetroMeasurementEntity.ColorType.Red)
                    {
                        while (MinReflectRedLettersYellowBackgroundsNoContrast[i, 0] != ATSM_background && i < 10) i++;
                        if (MinReflectRedLettersYellowBackgroundsNoContrast[i, 0] == ATSM_background)
                            BackgroundMin = MinReflectRedLettersYellowBackgroundsNoContrast[i, 2];
                        // The index is reset because the background scan left it at the
                        // background's row.
                        i = 0; while (MinReflectRedLettersYellowBackgroundsNoContrast[i, 0] != ATSM_letter && i < 10) i++;
                        if (MinReflectRedLettersYellowBackgroundsNoContrast[i, 0] == ATSM_letter)
                            LegendMin = MinReflectRedLettersYellowBackgroundsNoContrast[i, 1];
                    }
                    else if (backgroundcolor == (Int16)RetroMeasurementEntity.ColorType.Green)
                    {
                        while (WhiteLettersRedBackgrounds[i, 0] != ATSM_background && i < 10) i++;
                        if (WhiteLettersRedBackgrounds[i, 0] == ATSM_background)
                        {
                            // White on green: the background reads column 2 when overhead and
                            // column 4 otherwise, so code 3 gives 25 overhead and 15 otherwise.
                            if (overhead)
                                //range DL,R95
                                BackgroundMin = WhiteLettersRedBackgrounds[i, 2];
                            else
                                //range DO,R97
                                BackgroundMin = WhiteLettersRedBackgrounds[i, 4];
                        }
                        i = 0; while (WhiteLettersRedBackgrounds[i, 0] != ATSM_letter && i < 10) i++;
                        if (WhiteLettersRedBackgrounds[i, 0] == ATSM_letter)
                        {
                            // Legend columns are 1 when overhead and 3 otherwise, so code 3
                            // letters need 999 overhead and 120 otherwise.
                            if (overhead)
                                //range BC, a so OM find don't throw, don't select just copy whole line
                                LegendMin = WhiteLettersRedBackgrounds[i, 1];
                            else
                                //range BE, a
                                LegendMin = WhiteLettersRedBackgrounds[i, 3];
                        }
                    }
                    else if (backgroundcolor == (Int16)RetroMeasurementEntity.ColorType.Blue)
                    {
                        while (MinReflectWhiteLettersRedBackgroundsNoContrast[i, 0] != ATSM_background && i < 10) i++;
                        if (MinReflectWhiteLettersRedBackgroundsNoContrast[i, 0] == ATSM_background)
                        {
                            // White on blue: code 2 gives a background minimum of 5 from column 2
                            // when overhead and 7 from column 4 otherwise.
                            if (overhead)
                                //range CD,R99
                                BackgroundMin = MinReflectWhiteLettersRedBackgroundsNoContrast[i, 2];
                            else
                                //range CF,S1
                                BackgroundMin = MinReflectWhiteLettersRedBackgroundsNoContrast[i, 4];
                        }
                        i = 0; while (MinReflectWhiteLettersRedBackgroundsNoContrast[i, 0] != ATSM_letter && i < 10) i++;
                        if (MinReflectWhiteLettersRedBackgroundsNoContrast[i, 0] == ATSM_letter)
                        {
                            // Legend columns are 1 when overhead and 3 otherwise, so code 2
                            // letters need 999 overhead and 120 otherwise.
                            if (overhead)
                                //range BF,a so OM find don't throw, don't select just copy whole line
                                LegendMin = MinReflectWhiteLettersRedBackgroundsNoContrast[i, 1];
                            else
                                //range BH,a
                                LegendMin = MinReflectWhiteLettersRedBackgroundsNoContrast[i, 3];
                        }
                    }
                    else if (backgroundcolor == 8)
                    {
                        while (RedLettersWhiteBackgrounds[i, 0] != ATSM_background && i < 10) i++;
                        // Background code 8 is matched by its number. It reads
                        // RedLettersWhiteBackgrounds, using background columns 2 or 4 and legend
                        // columns 1 or 3 by the overhead flag.
                        if (RedLettersWhiteBackgrounds[i, 0] == ATSM_background)
                        {
                            if (overhead)
                                //range DR,R97
                                BackgroundMin = RedLettersWhiteBackgrounds[i, 2];
                            else
                                //range DU,R99
                                BackgroundMin = RedLettersWhiteBackgrounds[i, 4];
                        }
                        i = 0; while (RedLettersWhiteBackgrounds[i, 0] != ATSM_letter && i < 10) i++;
                        if (RedLettersWhiteBackgrounds[i, 0] == ATSM_letter)
                        {
                            if (overhead)
                                //range BI,a so OM find don't throw, don't select just copy whole line
                                LegendMin = RedLettersWhiteBackgrounds[i, 1];
                            else
                                //range BK,a
                                LegendMin = RedLettersWhiteBackgrounds[i, 3];
                        }
                    }
                    else if (backgroundcolor == (Int16)RetroMeasurementEntity.ColorType.Black) //WhiteLetter to Black to Background
                    {
                        while (NightBackgrounds[i, 0] != ATSM_letter && i < 10) i++;

                        // White letters on black set only LegendMin, from NightBackgrounds keyed
                        // by the letter code; BackgroundMin stays -1.
                        if (NightBackgrounds[i, 0] == ATSM_letter)
						{
							LegendMin = NightBackgrounds[i, 1];
						}

                    }
                    break;
                case (Int16)RetroMeasurementEntity.ColorType.Black:
                    // Black letters never get a legend minimum; only the background can be set in
                    // this case.
                    LegendMin = -1;
                    // Yellow and code 7 backgrounds share BlackLettersWhiteBackgrounds. Bold signs
                    // read column 1 for yellow or column 2 otherwise; other signs read column 3 or
                    // 4, so code 4 on yellow gives 50 when bold and 75 when not.
                    if (backgroundcolor == (Int16)RetroMeasurementEntity.ColorType.Yellow || backgroundcolor == 7) // diamond yellow or green
                    {
                        if (bold)
                        {
                            while (BlackLettersWhiteBackgrounds[i, 0] != ATSM_background && i < 10) i++;
                            if (BlackLettersWhiteBackgrounds[i, 0] == ATSM_background)
                            {
                                if (backgroundcolor == (int)RetroMeasurementEntity.ColorType.Yellow)
                                    BackgroundMin = BlackLettersWhiteBackgrounds[i, 1];
                                else
                                    BackgroundMin = BlackLettersWhiteBackgrounds[i, 2];
                            }
                        }
                        else
                        {
                            while (BlackLettersWhiteBackgrounds[i, 0] != ATSM_background && i < 10) i++;
                            if (BlackLettersWhiteBackgrounds[i, 0] == ATSM_background)
                            {
                                if (backgroundcolor == (int)RetroMeasurementEntity.ColorType.Yellow) // diamond yellow
                                    BackgroundMin = BlackLettersWhiteBackgrounds[i, 3];
                                else  // Diamond-grade green
                                    BackgroundMin = BlackLettersWhiteBackgrounds[i, 4];
                            }
                        }
                    }
                    else if (backgroundcolor == (int)RetroMeasurementEntity.ColorType.White)
                    {
                        while (NightBackgrounds[i, 0] != ATSM_background && i < 10) i++;
                        // Black letters on white read NightBackgrounds keyed by the background
                        // code.
                        if (NightBackgrounds[i, 0] == ATSM_background)
                            BackgroundMin = NightBackgrounds[i, 1];
                    }
                    break;
                case (int)RetroMeasurementEntity.ColorType.Red:
                    // Red on white reads the table used for white on red with the columns swapped:
                    // background column 1 (35) and legend column 2 (7) for codes 1 and up.
                    if (backgroundcolor == (int)RetroMeasurementEntity.ColorType.White)
                    {
                        while (MinReflectRedLettersYellowBackgroundsNoContrast[i, 0] != ATSM_background && i < 10) i++;
                        if (MinReflectRedLettersYellowBackgroundsNoContrast[i, 0] == ATSM_background)
                            BackgroundMin = MinReflectRedLettersYellowBackgroundsNoContrast[i, 1];
                        i = 0; while (MinReflectRedLettersYellowBackgroundsNoContrast[i, 0] != ATSM_letter && i < 10) i++;
                        if (MinReflectRedLettersYellowBackgroundsNoContrast[i, 0] == ATSM_letter)
                            LegendMin = MinReflectRedLettersYellowBackgroundsNoContrast[i, 2];
                    }
                    break;
                case (int)RetroMeasurementEntity.ColorType.Green: //Green to White
                    if (backgroundcolor == (int)RetroMeasurementEntity.ColorType.White)
                    {
                        while (WhiteLettersRedBackgrounds[i, 0] != ATSM_background && i < 10) i++;
                        if (WhiteLettersRedBackgrounds[i, 0] == ATSM_background)
                        {
                            // Green on white reads background column 1 when overhead or column 3
                            // otherwise, and legend column 2 or 4; code 4 overhead gives 250 for
                            // the background and 25 for the legend.
                            if (overhead)
                                //range DJ,R93
                                BackgroundMin = WhiteLettersRedBackgrounds[i, 1];
                            else
                                //range DM,R95
                                BackgroundMin = WhiteLettersRedBackgrounds[i, 3];
                        }
                        i = 0; while (WhiteLettersRedBackgrounds[i, 0] != ATSM_letter && i < 10) i++;
                        if (WhiteLettersRedBackgrounds[i, 0] == ATSM_letter)
                        {
                            if (overhead)
                                //range BD,a so OM find don't throw, don't select just copy whole line
                                LegendMin = WhiteLettersRedBackgrounds[i, 2];
                            else
                                //range BF,a
                                LegendMin = WhiteLettersRedBackgrounds[i, 4];
                        }
                    }
                    break;
                case (int)RetroMeasurementEntity.ColorType.Yellow:
                    // Yellow letters on black set only LegendMin, keyed by the letter code: column
                    // 1 when bold and column 3 otherwise. BackgroundMin stays -1.
                    if (backgroundcolor == (int)RetroMeasurementEntity.ColorType.Black)
                    {
                        while (BlackLettersWhiteBackgrounds[i, 0] != ATSM_letter && i < 10) i++;
                        if (BlackLettersWhiteBackgrounds[i, 0] == ATSM_letter)
                        {
                            if (bold)
                                LegendMin = BlackLettersWhiteBackgrounds[i, 1];
                            else
                                LegendMin = BlackLettersWhiteBackgrounds[i, 3];
                        }
                    }
                    break;
                // Any other letter color leaves both minimums at -1.
                default:
                    break;
            }
        }

        /// <summary>
        /// This function loops through all the RetroMeasurements saved in the database, grabs
        /// the values from the tables and compares them to determine if the reading passes. Update
        /// the record flagging it if has failed or passed. 
        /// </summary>
        public static void ValidateRetroMeasurements(Boolean allRecords)
        {
            // All database work runs inside the delegate passed to DALBase.ExecuteDbTransaction
            // with DAL.OMDAL.ConnectionProvider, and both commands are created from the
            // transaction that delegate receives.
            DALBase.ExecuteDbTransaction(delegate(System.Data.Common.DbTransaction transaction)
            {
                //Get your select command
                using (System.Data.Common.DbCommand selectCommand = transaction.CreateCommand())
                {
                    selectCommand.CommandText = "SIGN_GetRetroMeasurementsForValidation";
                    selectCommand.CommandType = System.Data.CommandType.StoredProcedure;
                    // allRecords is handed to the stored procedure, which decides which
                    // measurement rows come back.
                    selectCommand.AddParameterWithValue("@AllRecords", allRecords);

                    //Get your update command
                    using (System.Data.Common.DbCommand updateCommand = transaction.CreateCommand())
                    {
                        updateCommand.CommandText = "SIGN_UpdateRetroMeasurement";
                        updateCommand.CommandType = System.Data.CommandType.StoredProcedure;
                        // ID, IsFailed and IsValid are the values the update procedure receives;
                        // the loop below sets the last two on each row.
                        updateCommand.AddParameter("@ID", System.Data.DbType.Int32, 0, "ID");
                        updateCommand.AddParameter("@IsFailed", System.Data.DbType.Boolean, 0, "IsFailed");
                        updateCommand.AddParameter("@IsValid", System.Data.DbType.Boolean, 0, "IsValid");

                        //Get your table adapter and set the select and update commands
                        using (System.Data.Common.DbDataAdapter adapter = DAL.OMDAL.ConnectionProvider.CreateDataAdapter())
                        {
                            adapter.SelectCommand = selectCommand;
                            adapter.UpdateCommand = updateCommand;
                            // With UpdateRowSource.None, nothing the update procedure returns is
                            // copied back into the DataTable rows.
                            adapter.UpdateCommand.UpdatedRowSource = System.Data.UpdateRowSource.None;
                            // A batch size of 0 lets the adapter send updates in the largest
                            // batches the provider supports.
                            adapter.UpdateBatchSize = 0;

                            //Create your data table and fill it with data
                            using (System.Data.DataTable dt = new System.Data.DataTable())
                            {
                                // Fill loads every selected row before any row is changed. The
                                // loop then changes each row, so adapter.Update sends one update
                                // per row.
                                adapter.Fill(dt);

                                //Loop over each row
                                foreach (System.Data.DataRow row in dt.Rows)
                                {
                                    Boolean passedRetroTest = false;
                                    Int16 BackgroundMin;
                                    Int16 LegendMin;
                                    Int16 AuxMin;
                                    Int16 Aux2Min;

                                    // These are unboxing casts, so each column must hold exactly
                                    // the cast type. A DBNull or a value of another type throws
                                    // InvalidCastException and stops the loop before Update runs.
                                    Boolean boldSymbol = (Boolean)row["BoldSymbol"];
                                    // A row not flagged bold can still count as bold by size,
                                    // through IsBoldSign with its width, height and units code.
                                    if (!boldSymbol)
                                        boldSymbol = RetroUtils.IsBoldSign(row["MMUTCD"].ToString(), (Int16)row["Width"], (Int16)row["Height"], (Int16)row["SizeUnit"]);

                                    //Set max mins, one auxiliary values is a copy of static value writting in
                                    RetroUtils.RetroMins(boldSymbol, (Int16)row["BackgrdRetroType"], (Int16)row["LegendRetroType"],
                                                             (Byte)row["BackgroundColor"], (Byte)row["LegendColor"],
                                                             false, (Byte)row["AuxColor1"], (Byte)row["AuxColor2"],
                                                             out BackgroundMin, out LegendMin, out AuxMin, out Aux2Min);

                                    //Determine if the readings pass
                                    if (Aux2Min != -1)
                                    {
                                        // A second auxiliary minimum selects the twelve-argument
                                        // overload. Without it, a first auxiliary minimum selects
                                        // the nine-argument overload, and with neither only
                                        // background and legend are tested. The overhead flag
                                        // passed to RetroMins is always false, so the non-overhead
                                        // columns apply.
                                        passedRetroTest = RetroUtils.PassedRetroTest(BackgroundMin, LegendMin,
                                                                                     (Int16)row["BackgroundReading"], (Int16)row["LegendReading"],
                                                                                     (Byte)row["BackgroundColor"], (Byte)row["LegendColor"],
                                                                                     AuxMin, (Int16)row["Aux1Reading"], (Int16)(Byte)row["AuxColor1"],
                                                                                     Aux2Min, (Int16)row["Aux2Reading"], (Int16)(Byte)row["AuxColor2"]);
                                    }
                                    else if (AuxMin != -1)
                                    {
                                        passedRetroTest = RetroUtils.PassedRetroTest(BackgroundMin, LegendMin,
                                                                                     (Int16)row["BackgroundReading"], (Int16)row["LegendReading"],
                                                                                     (Byte)row["BackgroundColor"], (Byte)row["LegendColor"],
                                                                                     AuxMin, (Int16)row["Aux1Reading"], (Int16)(Byte)row["AuxColor1"]);
                                    }
                                    else
                                    {
                                        passedRetroTest = RetroUtils.PassedRetroTest(BackgroundMin, LegendMin,
                                                                                     (Int16)row["BackgroundReading"], (Int16)row["LegendReading"],
                                                                                     (Byte)row["BackgroundColor"], (Byte)row["LegendColor"]);
                                    }

                                    // IsFailed holds the inverse of the verdict, and IsValid is
                                    // set on every row processed, whether it passed or not.
                                    row["IsFailed"] = !passedRetroTest;
                                    row["IsValid"] = 1;
                                }

                                //Update the database from your change
                                adapter.Update(dt);
                            }
                        }
                    }
                }
            }
            , DAL.OMDAL.ConnectionProvider);
        }

        #endregion Methods
    }
}
