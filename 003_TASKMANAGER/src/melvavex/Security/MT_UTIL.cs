/*
 * Provides two pairs of reversible encoders for an eight-digit string, plus a check for a process
 * running more than once. Each encoder swaps every digit through a fixed table, moves it to a
 * fixed new position and multiplies the resulting number, by 23 in the _TR pair and by 17 in the
 * other. Each decoder divides by the same factor and applies the inverse table and positions. An
 * encoder gives empty output unless its input has eight characters, and a decoder unless the
 * quotient has eight digits. The _TR methods catch exceptions inside their try, while MT_TO_ME and
 * MT_FROM_ME let them reach the caller.
 */
using System;
using System.Diagnostics;

namespace TASK_MANAGER.melvavex.Security
{
    /// <summary>Кодирование и декодирование | Контроль доступа</summary>
    public sealed class MT_UTIL
    {
        /// <summary>Закодировать год + месяц + день</summary>
        public static void MT_TO_ME_TR(string _in, out string _out)
        {
            _out = string.Empty;

            // _in must not be null: its Length is read outside the try, so null throws to the
            // caller even in this catching variant.
            if (_in.Length != 8)
            {
                return;
            }

            try
            {
                // Кодирование из даты в число
                char[] chrs = _in.ToCharArray();
                char[] chrt = new char[chrs.Length];

                // Перестановка символов кода
                for (int i = chrs.Length - 1; i >= 0; i--)
                {
                    // Each character must be a digit; any other makes Int32.Parse throw, and the
                    // catch leaves _out empty because it was only reset before this point.
                    int current = Int32.Parse(chrs[i].ToString());

                    // Текущий сймвол кода
                    char current_char = '0';

                    // Замена символа на символ для перестановки
                    switch (current)
                    {
                        // Each digit maps to a different digit, so the table is a permutation of 0
                        // to 9 and the decoder's table is its exact reverse.
                        case 0:
                            current_char = '7';
                            break;
                        case 1:
                            current_char = '5';
                            break;
                        case 2:
                            current_char = '3';
                            break;
                        case 3:
                            current_char = '1';
                            break;
                        case 4:
                            current_char = '9';
                            break;
                        case 5:
                            current_char = '0';
                            break;
                        case 6:
                            current_char = '2';
                            break;
                        case 7:
                            current_char = '8';
                            break;
                        case 8:
                            current_char = '4';
                            break;
                        case 9:
                            current_char = '6';
                            break;
                        default:
                            break;
                    }

                    // Получить позицию на которую переставлять
                    switch (i)
                    {
                        // Every source index has its own target slot, so all eight slots are
                        // filled once and the loop direction does not affect the result.
                        case 0:
                            chrt[4] = current_char;
                            break;
                        case 1:
                            chrt[3] = current_char;
                            break;
                        case 2:
                            chrt[6] = current_char;
                            break;
                        case 3:
                            chrt[0] = current_char;
                            break;
                        case 4:
                            chrt[5] = current_char;
                            break;
                        case 5:
                            chrt[2] = current_char;
                            break;
                        case 6:
                            chrt[7] = current_char;
                            break;
                        case 7:
                            chrt[1] = current_char;
                            break;
                        default:
                            break;
                    }
                }

                // Запись результата
                _out = string.Empty;
                for (int i = 0; i < chrt.Length; i++)
                {
                    _out += chrt[i].ToString();
                }

                // Заложить признак HASH + Добавить общую дегенерацию
                int z = Int32.Parse(_out) * 23;
                // The product must fit an int, whose largest value is 2147483647, so with factor
                // 23 only rearranged values up to 93368854 stay in range.
                _out = z.ToString();
            }
            catch
            {
                // Остановка
            }
        }

        /// <summary>Раскодить и присвоить год + месяц + день</summary>
        public static void MT_FROM_ME_TR(string _in, out string _out)
        {
            _out = string.Empty;

            // A non-numeric _in makes Int32.Parse throw and the catch leaves _out empty; integer
            // division drops any remainder, so a value that is not a multiple of 23 still decodes
            // from its truncated quotient.
            try
            {
                // Снять признак HASH + Снять общую дегенерацию
                _in = (Int32.Parse(_in) / 23).ToString();

                // The quotient must have exactly eight digits; one whose leading zero was dropped
                // during encoding has seven and yields empty output.
                if (_in.Length != 8)
                {
                    return;
                }

                // Декодирование из числа в дату
                char[] chrs = _in.ToCharArray();
                char[] chrt = new char[chrs.Length];


                // Перестановка символов кода
                for (int i = chrs.Length - 1; i >= 0; i--)
                {
                    int current = Int32.Parse(chrs[i].ToString());

                    // Текущий сймвол кода
                    char current_char = '0';

                    // Замена символа на символ для перестановки
                    switch (current)
                    {
                        // Reverses the encoder's substitution digit for digit.
                        case 7:
                            current_char = '0';
                            break;
                        case 5:
                            current_char = '1';
                            break;
                        case 3:
                            current_char = '2';
                            break;
                        case 1:
                            current_char = '3';
                            break;
                        case 9:
                            current_char = '4';
                            break;
                        case 0:
                            current_char = '5';
                            break;
                        case 2:
                            current_char = '6';
                            break;
                        case 8:
                            current_char = '7';
                            break;
                        case 4:
                            current_char = '8';
                            break;
                        case 6:
                            current_char = '9';
                            break;
                        default:
                            break;
                    }

                    // Получить позицию на которую переставлять
                    switch (i)
                    {
                        // Puts each digit back where the encoder took it from, for example slot 4
                        // back to position 0, so all eight positions are restored.
                        case 4:
                            chrt[0] = current_char;
                            break;
                        case 3:
                            chrt[1] = current_char;
                            break;
                        case 6:
                            chrt[2] = current_char;
                            break;
                        case 0:
                            chrt[3] = current_char;
                            break;
                        case 5:
                            chrt[4] = current_char;
                            break;
                        case 2:
                            chrt[5] = current_char;
                            break;
                        case 7:
                            chrt[6] = current_char;
                            break;
                        case 1:
                            chrt[7] = current_char;
                            break;
                        default:
                            break;
                    }
                }

                // Запись результата
                _out = string.Empty;
                for (int i = 0; i < chrt.Length; i++)
                {
                    _out += chrt[i].ToString();
                }
            }
            catch
            {
                // Остановка
            }
        }


        /// <summary>Закодировать год + месяц + день</summary>
        public static void MT_TO_ME(string _in, out string _out)
        {
            _out = string.Empty;

            // Same steps as MT_TO_ME_TR but with no try and factor 17; null input, a non-digit
            // character or a failed parse throws to the caller.
            if (_in.Length != 8)
            {
                return;
            }

            // Кодирование из даты в число
            char[] chrs = _in.ToCharArray();
            char[] chrt = new char[chrs.Length];

            // Перестановка символов кода
            for (int i = chrs.Length - 1; i >= 0; i--)
            {
                int current = Int32.Parse(chrs[i].ToString());

                // Текущий сймвол кода
                char current_char = '0';

                // Замена символа на символ для перестановки
                switch (current)
                {
                    case 0:
                        current_char = '7';
                        break;
                    case 1:
                        current_char = '5';
                        break;
                    case 2:
                        current_char = '3';
                        break;
                    case 3:
                        current_char = '1';
                        break;
                    case 4:
                        current_char = '9';
                        break;
                    case 5:
                        current_char = '0';
                        break;
                    case 6:
                        current_char = '2';
                        break;
                    case 7:
                        current_char = '8';
                        break;
                    case 8:
                        current_char = '4';
                        break;
                    case 9:
                        current_char = '6';
                        break;
                    default:
                        break;
                }

                // Получить позицию на которую переставлять
                switch (i)
                {
                    case 0:
                        chrt[4] = current_char;
                        break;
                    case 1:
                        chrt[3] = current_char;
                        break;
                    case 2:
                        chrt[6] = current_char;
                        break;
                    case 3:
                        chrt[0] = current_char;
                        break;
                    case 4:
                        chrt[5] = current_char;
                        break;
                    case 5:
                        chrt[2] = current_char;
                        break;
                    case 6:
                        chrt[7] = current_char;
                        break;
                    case 7:
                        chrt[1] = current_char;
                        break;
                    default:
                        break;
                }
            }

            // Запись результата
            _out = string.Empty;
            // Worked example: input 12345678 substitutes to 5, 3, 1, 9, 0, 2, 8, 4, and placing
            // these in their slots reads 94235018; times 17 that is 1601995306.
            for (int i = 0; i < chrt.Length; i++)
            {
                _out += chrt[i].ToString();
            }

            // Заложить признак HASH + Добавить общую дегенерацию
            int z = Int32.Parse(_out) * 17;
            // With factor 17 an int holds rearranged values up to 126322567. If the input's fourth
            // digit is 5 it becomes 0 in slot 0, so the number has seven significant digits and
            // MT_FROM_ME later rejects it as too short.
            _out = z.ToString();
        }

        /// <summary>Раскодить и присвоить год + месяц + день</summary>
        public static void MT_FROM_ME(string _in, out string _out)
        {
            // Nothing is caught here: a null, empty or non-numeric _in makes Int32.Parse throw to
            // the caller.
            _out = string.Empty;

            // Снять признак HASH + Снять общую дегенерацию
            _in = (Int32.Parse(_in) / 17).ToString();

            // Continuing the example, 1601995306 divided by 17 gives 94235018, eight digits, which
            // the steps below turn back into 12345678.
            if (_in.Length != 8)
            {
                return;
            }

            // Декодирование из числа в дату
            char[] chrs = _in.ToCharArray();
            char[] chrt = new char[chrs.Length];

            // Перестановка символов кода
            for (int i = chrs.Length - 1; i >= 0; i--)
            {
                int current = Int32.Parse(chrs[i].ToString());

                // Текущий сймвол кода
                char current_char = '0';

                // Замена символа на символ для перестановки
                switch (current)
                {
                    // Must stay the exact reverse of MT_TO_ME's table; in the example, 9 at
                    // position 0 becomes 4.
                    case 7:
                        current_char = '0';
                        break;
                    case 5:
                        current_char = '1';
                        break;
                    case 3:
                        current_char = '2';
                        break;
                    case 1:
                        current_char = '3';
                        break;
                    case 9:
                        current_char = '4';
                        break;
                    case 0:
                        current_char = '5';
                        break;
                    case 2:
                        current_char = '6';
                        break;
                    case 8:
                        current_char = '7';
                        break;
                    case 4:
                        current_char = '8';
                        break;
                    case 6:
                        current_char = '9';
                        break;
                    default:
                        break;
                }

                // Получить позицию на которую переставлять
                switch (i)
                {
                    // Must stay the exact inverse of MT_TO_ME's slot moves or round trips stop
                    // returning the input; in the example, position 0 goes to slot 3, restoring
                    // the fourth digit 4.
                    case 4:
                        chrt[0] = current_char;
                        break;
                    case 3:
                        chrt[1] = current_char;
                        break;
                    case 6:
                        chrt[2] = current_char;
                        break;
                    case 0:
                        chrt[3] = current_char;
                        break;
                    case 5:
                        chrt[4] = current_char;
                        break;
                    case 2:
                        chrt[5] = current_char;
                        break;
                    case 7:
                        chrt[6] = current_char;
                        break;
                    case 1:
                        chrt[7] = current_char;
                        break;
                    default:
                        break;
                }
            }

            // Запись результата
            _out = string.Empty;
            for (int i = 0; i < chrt.Length; i++)
            {
                _out += chrt[i].ToString();
            }
        }

        /// <summary>Проверить наличие EXE модуля в текущих процессах</summary>
        public static bool IsProcessOpen(string name)
        {
            // Counts processes whose name contains name as a case-sensitive substring and returns
            // true at the second match, so one matching process, or none, gives false.
            int count = 0;

            // Проход по списку процессов и поиск процесса по имени
            foreach (Process clsProcess in Process.GetProcesses())
            {
                if (clsProcess.ProcessName.Contains(name))
                {
                    count++;
                    if (count > 1) return true;
                }
            }

            return false;
        }
    }
}
