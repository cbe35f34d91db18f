/*
 * Sends, lists and deletes SMS messages by writing AT commands through send and reading the reply
 * lines it returns, and also holds a helper that converts Cyrillic letters to Latin ones. Each
 * operation runs on its own worker thread. It resets its own completion event on entry and sets it
 * on every exit path. All control updates are marshalled to the UI thread through
 * SelfRefForm1.BeginInvoke, and each wait for them is bounded by TimeAsyncResult. readSMSThread
 * drives waitSMSListThread through a pair of events and publishes the list into _listSMSStruct.
 * deleteSMSThread later reads Address from that list, and deleteAllSMSThread falls back to
 * starting readSMSThread.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
namespace QUAREMEX
{
    public partial class Form1
    {
        /// <summary>
        /// Works in two passes: the first computes the exact output length, the second writes each
        /// letter's Latin form into a char array of that size. Example: "Щи" counts 2 + 2 = 4
        /// chars, then writes "Zch" + "i" = "Zchi". An empty string yields an empty string, and a
        /// null argument throws at _text.Length.
        /// </summary>
        private string transliterate ( string _text )
        {
            char[ ] newStr = { ' ' };
            char[ ] resultStr;
            int _i = 0;
            int _n = 0;
            // Every input char produces at least one output char, so the count starts at the input
            // length and only the extra chars of multi-char letters are added below.
            _i = _text.Length;
            for ( int i = 0; i < _text.Length; i++ )
            {
                // These ten letters each become two Latin chars (Zh, Ch, Sh, Ju, Ja and their
                // lower-case forms), so each adds one char beyond the base count.
                if ( _text[ i ] == 'Ж' || _text[ i ] == 'Ч' || _text[ i ] == 'Ш' || _text[ i ] == 'Ю' || _text[ i ] == 'Я' || _text[ i ] == 'ж' || _text[ i ] == 'ч' || _text[ i ] == 'ш' || _text[ i ] == 'ю' || _text[ i ] == 'я' )
                {
                    _i++;
                    continue;
                }

                // Щ and щ become three chars, so they add two.
                if ( _text[ i ] == 'Щ' || _text[ i ] == 'щ' )
                {
                    _i = _i + 2;
                    continue;
                }
            }

            // The size must match exactly what the switch writes. A letter given a longer mapping
            // in the switch but not counted above would overrun the array.
            resultStr = new char[ _i ];

            for ( int i = 0; i < _text.Length; i++ )
            {
                // The case values are the char codes of the 32 capital Cyrillic letters
                // (1040–1071) followed by the 32 small ones (1072–1103), in alphabet order.
                int _c = _text[ i ];
                switch ( _c )
                {
                    case 1040:
                    {
                        newStr = new char[ 1 ];
                        newStr[ 0 ] = 'A';
                    }
                    break;
                    case 1041:
                    {
                        newStr = new char[ 1 ];
                        newStr[ 0 ] = 'B';
                    }
                    break;
                    case 1042:
                    {
                        newStr = new char[ 1 ];
                        newStr[ 0 ] = 'V';
                    }
                    break;
                    case 1043:
                    {
                        newStr = new char[ 1 ];
                        newStr[ 0 ] = 'G';
                    }
                    break;
                    case 1044:
                    {
                        newStr = new char[ 1 ];
                        newStr[ 0 ] = 'D';
                    }
                    break;
                    case 1045:
                    {
                        newStr = new char[ 1 ];
                        newStr[ 0 ] = 'E';
                    }
                    break;
                    // Two-char result; this case and the others of length two or three must stay
                    // in step with the counting loop above.
                    case 1046:
                    {
                        newStr = new char[ 2 ];
                        newStr[ 0 ] = 'Z';
                        newStr[ 1 ] = 'h';
                    }
                    break;
                    case 1047:
                    {
                        newStr = new char[ 1 ];
                        newStr[ 0 ] = 'Z';
                    }
                    break;
                    case 1048:
                    {
                        newStr = new char[ 1 ];
                        newStr[ 0 ] = 'I';
                    }
                    break;
                    case 1049:
                    {
                        newStr = new char[ 1 ];
                        newStr[ 0 ] = 'J';
                    }
                    break;
                    case 1050:
                    {
                        newStr = new char[ 1 ];
                        newStr[ 0 ] = 'K';
                    }
                    break;
                    case 1051:
                    {
                        newStr = new char[ 1 ];
                        newStr[ 0 ] = 'L';
                    }
                    break;
                    case 1052:
                    {
                        newStr = new char[ 1 ];
                        newStr[ 0 ] = 'M';
                    }
                    break;
                    case 1053:
                    {
                        newStr = new char[ 1 ];
                        newStr[ 0 ] = 'N';
                    }
                    break;
                    case 1054:
                    {
                        newStr = new char[ 1 ];
                        newStr[ 0 ] = 'O';
                    }
                    break;
                    case 1055:
                    {
                        newStr = new char[ 1 ];
                        newStr[ 0 ] = 'P';
                    }
                    break;
                    case 1056:
                    {
                        newStr = new char[ 1 ];
                        newStr[ 0 ] = 'R';
                    }
                    break;
                    case 1057:
                    {
                        newStr = new char[ 1 ];
                        newStr[ 0 ] = 'S';
                    }
                    break;
                    case 1058:
                    {
                        newStr = new char[ 1 ];
                        newStr[ 0 ] = 'T';
                    }
                    break;
                    case 1059:
                    {
                        newStr = new char[ 1 ];
                        newStr[ 0 ] = 'U';
                    }
                    break;
                    case 1060:
                    {
                        newStr = new char[ 1 ];
                        newStr[ 0 ] = 'F';
                    }
                    break;
                    case 1061:
                    {
                        newStr = new char[ 1 ];
                        newStr[ 0 ] = 'H';
                    }
                    break;
                    case 1062:
                    {
                        newStr = new char[ 1 ];
                        newStr[ 0 ] = 'C';
                    }
                    break;
                    case 1063:
                    {
                        newStr = new char[ 2 ];
                        newStr[ 0 ] = 'C';
                        newStr[ 1 ] = 'h';
                    }
                    break;
                    case 1064:
                    {
                        newStr = new char[ 2 ];
                        newStr[ 0 ] = 'S';
                        newStr[ 1 ] = 'h';
                    }
                    break;
                    // The only three-char mapping, matching the +2 added for Щ in the first pass.
                    case 1065:
                    {
                        newStr = new char[ 3 ];
                        newStr[ 0 ] = 'Z';
                        newStr[ 1 ] = 'c';
                        newStr[ 2 ] = 'h';
                    }
                    break;
                    // Cases 1066 and 1068 both give a backtick, as do 1098 and 1100 below, so two
                    // different letters come out the same and the conversion cannot be reversed.
                    case 1066:
                    {
                        newStr = new char[ 1 ];
                        newStr[ 0 ] = '`';
                    }
                    break;
                    case 1067:
                    {
                        newStr = new char[ 1 ];
                        newStr[ 0 ] = 'Y';
                    }
                    break;
                    case 1068:
                    {
                        newStr = new char[ 1 ];
                        newStr[ 0 ] = '`';
                    }
                    break;
                    case 1069:
                    {
                        newStr = new char[ 1 ];
                        newStr[ 0 ] = 'E';
                    }
                    break;
                    case 1070:
                    {
                        newStr = new char[ 2 ];
                        newStr[ 0 ] = 'J';
                        newStr[ 1 ] = 'u';
                    }
                    break;
                    case 1071:
                    {
                        newStr = new char[ 2 ];
                        newStr[ 0 ] = 'J';
                        newStr[ 1 ] = 'a';
                    }
                    break;
                    case 1072:
                    {
                        newStr = new char[ 1 ];
                        newStr[ 0 ] = 'a';
                    }
                    break;
                    case 1073:
                    {
                        newStr = new char[ 1 ];
                        newStr[ 0 ] = 'b';
                    }
                    break;
                    case 1074:
                    {
                        newStr = new char[ 1 ];
                        newStr[ 0 ] = 'v';
                    }
                    break;
                    case 1075:
                    {
                        newStr = new char[ 1 ];
                        newStr[ 0 ] = 'g';
                    }
                    break;
                    case 1076:
                    {
                        newStr = new char[ 1 ];
                        newStr[ 0 ] = 'd';
                    }
                    break;
                    case 1077:
                    {
                        newStr = new char[ 1 ];
                        newStr[ 0 ] = 'e';
                    }
                    break;
                    case 1078:
                    {
                        newStr = new char[ 2 ];
                        newStr[ 0 ] = 'z';
                        newStr[ 1 ] = 'h';
                    }
                    break;
                    case 1079:
                    {
                        newStr = new char[ 1 ];
                        newStr[ 0 ] = 'z';
                    }
                    break;
                    case 1080:
                    {
                        newStr = new char[ 1 ];
                        newStr[ 0 ] = 'i';
                    }
                    break;
                    case 1081:
                    {
                        newStr = new char[ 1 ];
                        newStr[ 0 ] = 'j';
                    }
                    break;
                    case 1082:
                    {
                        newStr = new char[ 1 ];
                        newStr[ 0 ] = 'k';
                    }
                    break;
                    case 1083:
                    {
                        newStr = new char[ 1 ];
                        newStr[ 0 ] = 'l';
                    }
                    break;
                    case 1084:
                    {
                        newStr = new char[ 1 ];
                        newStr[ 0 ] = 'm';
                    }
                    break;
                    case 1085:
                    {
                        newStr = new char[ 1 ];
                        newStr[ 0 ] = 'n';
                    }
                    break;
                    case 1086:
                    {
                        newStr = new char[ 1 ];
                        newStr[ 0 ] = 'o';
                    }
                    break;
                    case 1087:
                    {
                        newStr = new char[ 1 ];
                        newStr[ 0 ] = 'p';
                    }
                    break;
                    case 1088:
                    {
                        newStr = new char[ 1 ];
                        newStr[ 0 ] = 'r';
                    }
                    break;
                    case 1089:
                    {
                        newStr = new char[ 1 ];
                        newStr[ 0 ] = 's';
                    }
                    break;
                    case 1090:
                    {
                        newStr = new char[ 1 ];
                        newStr[ 0 ] = 't';
                    }
                    break;
                    case 1091:
                    {
                        newStr = new char[ 1 ];
                        newStr[ 0 ] = 'u';
                    }
                    break;
                    case 1092:
                    {
                        newStr = new char[ 1 ];
                        newStr[ 0 ] = 'f';
                    }
                    break;
                    case 1093:
                    {
                        newStr = new char[ 1 ];
                        newStr[ 0 ] = 'h';
                    }
                    break;
                    case 1094:
                    {
                        newStr = new char[ 1 ];
                        newStr[ 0 ] = 'c';
                    }
                    break;
                    case 1095:
                    {
                        newStr = new char[ 2 ];
                        newStr[ 0 ] = 'c';
                        newStr[ 1 ] = 'h';
                    }
                    break;
                    case 1096:
                    {
                        newStr = new char[ 2 ];
                        newStr[ 0 ] = 's';
                        newStr[ 1 ] = 'h';
                    }
                    break;
                    case 1097:
                    {
                        newStr = new char[ 3 ];
                        newStr[ 0 ] = 'z';
                        newStr[ 1 ] = 'c';
                        newStr[ 2 ] = 'h';
                    }
                    break;
                    case 1098:
                    {
                        newStr = new char[ 1 ];
                        newStr[ 0 ] = '`';
                    }
                    break;
                    case 1099:
                    {
                        newStr = new char[ 1 ];
                        newStr[ 0 ] = 'y';
                    }
                    break;
                    case 1100:
                    {
                        newStr = new char[ 1 ];
                        newStr[ 0 ] = '`';
                    }
                    break;
                    case 1101:
                    {
                        newStr = new char[ 1 ];
                        newStr[ 0 ] = 'e';
                    }
                    break;
                    case 1102:
                    {
                        newStr = new char[ 2 ];
                        newStr[ 0 ] = 'j';
                        newStr[ 1 ] = 'u';
                    }
                    break;
                    case 1103:
                    {
                        newStr = new char[ 2 ];
                        newStr[ 0 ] = 'j';
                        newStr[ 1 ] = 'a';
                    }
                    break;
                    // Any char outside the 64 listed codes (Latin, digits, punctuation, other
                    // Cyrillic letters) is copied unchanged as one char, which matches the
                    // one-per-char base count.
                    default:
                    {
                        newStr = new char[ 1 ];
                        newStr[ 0 ] = (char)_c;
                    }
                    break;
                }

                // _n is the write position in resultStr; after the last input char it equals the
                // length computed in the first pass.
                for ( int j = 0; j < newStr.Length; j++ )
                {
                    resultStr[ _n ] = newStr[ j ];
                    _n++;
                }
            }

            return new string( resultStr );
        }

        /// <summary>
        /// Sends one SMS in text form: the number is sent first, then the body is sent after the
        /// modem's prompt. Success re-enables label34 and label35 and flashes SuccessColor. Any
        /// failed step flashes ErrorColor, shows an error box and re-enables the same labels.
        /// </summary>
        private void sendSMSThread ( object _obj )
        {
            // Reset on entry and set on both exit paths, so a waiter on _sendSMSThreadClose sees
            // the send as finished only after the UI updates have been posted.
            _sendSMSThreadClose.Reset ( );
            SendSMSStruct _sendSMS = (SendSMSStruct)_obj;

            // The colour thread is created up front but started exactly once, with SuccessColor or
            // ErrorColor depending on the path taken.
            Thread _sendSMSBackColorThread = new Thread ( sendSMSBackColorThread );
            _sendSMSBackColorThread.IsBackground = true;
            string[ ] response;

            // If send returns false, or any check below fails, control falls through to the
            // failure block after the nested ifs.
            if ( send ( "AT+CMGS=\"" + _sendSMS.PhoneNumber + "\"", 1, 50, 1, out response ) )
            {
                // The modem answers AT+CMGS with a ">" prompt when it is ready for the message
                // body; anything else counts as failure.
                if ( response[ 1 ] == ">" )
                {
                    // Char 26 is Ctrl+Z, which ends the message body for AT+CMGS, so it must be
                    // the last char sent.
                    _sendSMS.Message += (char)26;
                    if ( send ( _sendSMS.Message, 1, 50, 1, out response ) )
                    {
                        // Accepts the textual "OK", or the numeric "0" only when the first reply
                        // line also carries the "+CMGS:" report.
                        if ( response[ 1 ] == "OK" || ( response[ 1 ] == "0" && findInString ( response[ 0 ], "+CMGS:" ) ) )
                        {
                            _sendSMSBackColorThread.Start ( _interfaceParametrStruct.SuccessColor );
                            IAsyncResult _iAsyncResult;
                            // Controls may only be touched from the UI thread, so the label update
                            // is queued there instead of being done on this worker thread.
                            _iAsyncResult = SelfRefForm1.BeginInvoke ( new LabelEnabled_Delegate ( labelEnabledInterface ),
                                    label34, 1 );
                            // WaitOne returns after TimeAsyncResult at the latest, whether or not
                            // the UI call has run, so a busy UI thread delays this thread only up
                            // to that limit.
                            _iAsyncResult.AsyncWaitHandle.WaitOne ( _interfaceParametrStruct.TimeAsyncResult );

                            _iAsyncResult = SelfRefForm1.BeginInvoke ( new LabelEnabled_Delegate ( labelEnabledInterface ),
                                    label35,1 );
                            _iAsyncResult.AsyncWaitHandle.WaitOne ( _interfaceParametrStruct.TimeAsyncResult );

                            // Success returns here, so the failure block below runs only when some
                            // step above did not succeed.
                            _sendSMSThreadClose.Set ( );
                            return;
                        }
                    }
                }
            }

            // Reached on a false send, a missing ">" prompt, or an unaccepted final reply.
            _sendSMSBackColorThread.Start ( _interfaceParametrStruct.ErrorColor );
            IAsyncResult _iAsyncResultInterface;
            _iAsyncResultInterface = SelfRefForm1.BeginInvoke ( new MessageBox_Delegate ( messageBoxInterface ),
                    "Сообщение не отправлено", "Ошибка", MessageBoxButtons.OK );
            _iAsyncResultInterface.AsyncWaitHandle.WaitOne ( _interfaceParametrStruct.TimeAsyncResult );

            _iAsyncResultInterface = SelfRefForm1.BeginInvoke ( new LabelEnabled_Delegate ( labelEnabledInterface ),
                    label34,1 );
            _iAsyncResultInterface.AsyncWaitHandle.WaitOne ( _interfaceParametrStruct.TimeAsyncResult );

            _iAsyncResultInterface = SelfRefForm1.BeginInvoke ( new LabelEnabled_Delegate ( labelEnabledInterface ),
                    label35,1 );
            _iAsyncResultInterface.AsyncWaitHandle.WaitOne ( _interfaceParametrStruct.TimeAsyncResult );

            // Set last, after the error box and both label updates have been posted.
            _sendSMSThreadClose.Set ( );
        }

        /// <summary>
        /// Rebuilds the SMS list by reading storage indexes 1 to 999 with AT+CMGR. It publishes the
        /// entries found into _listSMSStruct and then refreshes the UI. Pages are disabled for the
        /// whole scan and re-enabled on both exit paths. A waiting animation runs on its own thread
        /// until the scan ends.
        /// </summary>
        private void readSMSThread ( )
        {
            _readSMSThreadClose.Reset ( );
            IAsyncResult _iAsyncResult;
            int _i = 0;
            // Four parallel arrays with one slot per found message; _i is the next free slot and
            // becomes Count.
            string[ ] message = new string[ 1000 ];
            string[ ] phoneNumber = new string[ 1000 ];
            string[ ] date = new string[ 1000 ];
            int[ ] address = new int[ 1000 ];
            // All six arguments set to 0 here and to 1 on both exit paths, so the pages stay
            // disabled only while the scan runs.
            _iAsyncResult = SelfRefForm1.BeginInvoke ( new PagesEnabled_Delegate ( pagesEnabledInterface ), 0, 0, 0, 0, 0, 0 );
            _iAsyncResult.AsyncWaitHandle.WaitOne ( _interfaceParametrStruct.TimeAsyncResult );

            // Runs before the scan, so the displayed list is handled before any new entries are
            // published below.
            _iAsyncResult = SelfRefForm1.BeginInvoke ( new DeleteAllSMS_Delegate ( deleteAllSMSInterface ) );
            _iAsyncResult.AsyncWaitHandle.WaitOne ( _interfaceParametrStruct.TimeAsyncResult );

            // The waiting animation runs until _waitSMSListThreadExit is set on either exit path.
            // Both events are reset here, before the thread starts, so a Set left over from an
            // earlier read does not end this run at once, and a Set from this read is not lost.
            _waitSMSListThreadClose.Reset();
            _waitSMSListThreadExit.Reset();
            Thread _waitSMSListThread_Thread = new Thread ( waitSMSListThread );
            _waitSMSListThread_Thread.IsBackground = true;
            _waitSMSListThread_Thread.Start ( );

            // i runs from 1 to 999, so at most 999 entries are stored and _i cannot exceed the
            // 1000-slot arrays.
            for ( int i = 1; i < 1000; i++ )
            {
                string[ ] response;
                string[ ] result;
                // The per-slot read uses different arguments to send (3, 50, 0) from the
                // single-command calls elsewhere (1, 50, 1); newSMSThread reads a slot the same
                // way.
                if ( send ( "AT+CMGR=" + i.ToString() , 3, 50, 0, out response ) )
                {
                    // A slot that replies "OK" or "0" but has no "+CMGR:" line, or fails parseSMS,
                    // is skipped while i still advances. Reply values other than those tested here
                    // neither store an entry nor stop the scan.
                    if ( response[ 1 ] == "OK" || response[ 1 ] == "0" )
                    {
                        if ( findInString ( response[ 0 ], "+CMGR:" ) && parseSMS ( response[ 0 ], out result ) )
                        {
                            message[ _i ] = result[ 0 ];
                            phoneNumber[ _i ] = result[ 1 ];
                            date[ _i ] = result[ 2 ];
                            // address holds the storage index of each entry. It is published as
                            // Address, and deleteSMSThread uses it in AT+CMGD.
                            address[ _i ] = i;
                            _i += 1;
                        }
                    }
                    else if ( response[ 1 ] == "ERROR" )
                    {
                        // An "ERROR" reply ends the scan normally, and whatever was collected so
                        // far is published.
                        break;
                    }
                    else if ( response[ 1 ] == "4" )
                    {
                        // "4" is handled the same as "ERROR": the scan ends and the partial list
                        // is still published.
                        break;
                    }
                }
                else
                {
                    // A failed send aborts the whole read. The animation is stopped before the
                    // error box is shown, and the wait is capped at one second in case the
                    // animation thread does not answer.
                    _waitSMSListThreadExit.Set ( );
                    _waitSMSListThreadClose.WaitOne ( TimeSpan.FromSeconds (1) );

                    IAsyncResult _iAsyncResultInterface;
                    _iAsyncResultInterface = SelfRefForm1.BeginInvoke ( new MessageBox_Delegate ( messageBoxInterface ),
                            "Ошибка обновления списка СМС", "Ошибка", MessageBoxButtons.OK );
                    _iAsyncResultInterface.AsyncWaitHandle.WaitOne ( _interfaceParametrStruct.TimeAsyncResult );

                    _iAsyncResultInterface = SelfRefForm1.BeginInvoke( new PagesEnabled_Delegate ( pagesEnabledInterface ),
                            1, 1, 1, 1, 1, 1 );
                    _iAsyncResultInterface.AsyncWaitHandle.WaitOne ( _interfaceParametrStruct.TimeAsyncResult );

                    // This path returns without touching _listSMSStruct, so the previously
                    // published list stays in place.
                    _readSMSThreadClose.Set ( );
                    return;
                }
            }

            // Published before the animation stops and before refreshSMSListInterface runs, so the
            // refresh reads the new arrays. Slots at or beyond Count hold null strings and 0
            // addresses.
            _listSMSStruct.Message = message;
            _listSMSStruct.PhoneNumber = phoneNumber;
            _listSMSStruct.Date = date;
            _listSMSStruct.Address = address;
            // Count is the number of valid leading slots. If the first slot already replies with
            // an error, Count is 0.
            _listSMSStruct.Count = _i;

            // Stops the animation. The capped one-second wait lets its final panel update be
            // posted before the list is refreshed.
            _waitSMSListThreadExit.Set();
            _waitSMSListThreadClose.WaitOne ( TimeSpan.FromSeconds ( 1 ) );

            _iAsyncResult = SelfRefForm1.BeginInvoke ( new RefreshSMSList_Delegate ( refreshSMSListInterface ) );
            _iAsyncResult.AsyncWaitHandle.WaitOne ( _interfaceParametrStruct.TimeAsyncResult );

            _iAsyncResult = SelfRefForm1.BeginInvoke( new PagesEnabled_Delegate ( pagesEnabledInterface ),
                    1, 1, 1, 1, 1, 1 );
            _iAsyncResult.AsyncWaitHandle.WaitOne ( _interfaceParametrStruct.TimeAsyncResult );

            _readSMSThreadClose.Set ( );
            return;
        }

        /// <summary>
        /// Animates a waiting picture on panel36 about every 200 ms by cycling image files
        /// wait1.png to wait8.png. It stops when either _threadExit or _waitSMSListThreadExit is
        /// set, and then signals _waitSMSListThreadClose.
        /// </summary>
        private void waitSMSListThread()
        {
            // Both events are reset by readSMSThread before this thread starts.
            int _i = 1;
            string path = string.Empty;
            // Array order matters: WaitAny returns the index of the signalled handle, so 0 is
            // _threadExit and 1 is _waitSMSListThreadExit.
            WaitHandle[ ] waitHandle = { _threadExit, _waitSMSListThreadExit };
            while ( true )
            {
                // On timeout WaitAny returns WaitHandle.WaitTimeout, which is neither 0 nor 1, so
                // the else branch shows the next frame. The 200 ms timeout sets the frame rate.
                int eventNumber = WaitHandle.WaitAny ( waitHandle, TimeSpan.FromMilliseconds ( 200 ) );
                if ( eventNumber == 0 || eventNumber == 1 )
                {
                    // The last panel call passes a null path with 0 instead of an image with 1,
                    // and is made once before the loop exits.
                    IAsyncResult _iAsyncResult = SelfRefForm1.BeginInvoke ( new WaitSMSListPanel_Delegate (
                            waitSMSListPanelInterface ), panel36, 462, 117, null, 0 );
                    _iAsyncResult.AsyncWaitHandle.WaitOne ( _interfaceParametrStruct.TimeAsyncResult );
                    break;
                }
                else
                {
                    // The frame file is read from Data\Image under the application path. Only a
                    // file name ending in the numbers 1 to 8 is ever built.
                    path = _mainParametrStruct.ApplicationPath + "Data\\Image\\wait" + _i.ToString() + ".png";
                    IAsyncResult _iAsyncResult = SelfRefForm1.BeginInvoke ( new WaitSMSListPanel_Delegate (
                            waitSMSListPanelInterface ), panel36, 218, 117, path, 1 );
                    _iAsyncResult.AsyncWaitHandle.WaitOne ( _interfaceParametrStruct.TimeAsyncResult );

                    _i++;

                    // Keeps the frame number in 1..8. After wait8.png, _i becomes 9 and is reset
                    // to 1, so the next frame is wait1.png again.
                    if ( _i == 9 )
                    {
                        _i = 1;
                    }
                }
            }

            // readSMSThread waits on this event for up to one second after asking the animation to
            // stop.
            _waitSMSListThreadClose.Set();
            return;
        }

        /// <summary>
        /// Deletes one message. _obj is the position of the message in the published list, not its
        /// storage index; the storage index comes from _listSMSStruct.Address.
        /// </summary>
        private void deleteSMSThread ( object _obj )
        {
            _deleteSMSThreadClose.Reset ( );
            IAsyncResult _iAsyncResult;
            string[ ] response;
            // _obj must be a boxed int, or the unboxing cast throws. The position must be below
            // the length of the Address array, or the index throws. Only positions below Count
            // hold a real address.
            if ( send ( "AT+CMGD=" + _listSMSStruct.Address[ (int)_obj ].ToString ( ), 1, 50, 1, out response ) )
            {
                if ( response[ 1 ] == "OK" || response[ 1 ] == "0" )
                {
                    // deleteSMSInterface receives the list position, not the storage index, so the
                    // UI can drop the matching row.
                    _iAsyncResult = SelfRefForm1.BeginInvoke ( new DeleteSMS_Delegate ( deleteSMSInterface ),(int)_obj );
                    _iAsyncResult.AsyncWaitHandle.WaitOne ( _interfaceParametrStruct.TimeAsyncResult );

                    _deleteSMSThreadClose.Set ( );
                    return;
                }
            }

            // Reached when send fails or the reply is neither "OK" nor "0". The list is left
            // unchanged here.
            _iAsyncResult = SelfRefForm1.BeginInvoke ( new MessageBox_Delegate ( messageBoxInterface ),
                            "Сообщение не удалено", "Ошибка", MessageBoxButtons.OK );
            _iAsyncResult.AsyncWaitHandle.WaitOne ( _interfaceParametrStruct.TimeAsyncResult );

            _deleteSMSThreadClose.Set ( );
            return;
        }

        /// <summary>
        /// Deletes messages by sending AT+CMGD for storage indexes 1 to 999 in turn. The first
        /// "ERROR" or "4" reply is taken as the normal end. A failed send, or 999 deletions with no
        /// such reply, leads to an error notice and a fresh read of the list.
        /// </summary>
        private void deleteAllSMSThread ( )
        {
            _deleteAllSMSThreadClose.Reset ( );
            IAsyncResult _iAsyncResult;
            for ( int i = 1; i < 1000; i++ )
            {
                string[ ] response;
                // A false send leaves the loop at once and goes to the error handling after it.
                if ( !send ( "AT+CMGD=" + i.ToString ( ), 1, 50, 1, out response ) )
                {
                    break;
                }

                // The normal finish: the UI is updated through deleteAllSMSInterface and the
                // thread returns without starting a re-read.
                if ( response[ 1 ] == "ERROR" || response[ 1 ] == "4" )
                {
                    _iAsyncResult = SelfRefForm1.BeginInvoke ( new DeleteAllSMS_Delegate ( deleteAllSMSInterface ) );
                    _iAsyncResult.AsyncWaitHandle.WaitOne ( _interfaceParametrStruct.TimeAsyncResult );

                    _deleteAllSMSThreadClose.Set ( );
                    return;
                }
            }

            // Called directly on this worker thread rather than through BeginInvoke, so this
            // thread blocks until the box is closed; the re-read starts only after that.
            MessageBox.Show ("В ходе удаления СМС сообщений произошла ошибка, будет произведено обновление списка",
                                "Ошибка", MessageBoxButtons.OK );

            // The list is rebuilt from the modem, because after a partial deletion the displayed
            // list may no longer match storage.
            Thread _readSMSThread_Thread = new Thread ( readSMSThread );
            _readSMSThread_Thread.IsBackground = true;
            _readSMSThread_Thread.Start ( );

            // Set right after the re-read thread is started, not when the re-read has finished;
            // that is signalled separately by _readSMSThreadClose.
            _deleteAllSMSThreadClose.Set ( );
            return;
        }

        /// <summary>
        /// Handles a new-message notice for storage index _obj. On the SMS page it reads and parses
        /// that slot and hands the fields to newSMSInterface. On any other page it only shows the
        /// notice.
        /// </summary>
        private void newSMSThread ( object _obj )
        {
            _newSMSThreadClose.Reset ( );

            IAsyncResult _iAsyncResult;
            string[ ] result;
            string currentPage = string.Empty;

            // CurrentPage is read under _lockPage so the value is not read while another thread
            // holding the same lock changes it.
            lock ( _lockPage )
            {
                currentPage = _mainParametrStruct.CurrentPage;
            }

            // Only the SMS page shows the list, so the slot is read only there. Otherwise the
            // message is not read or added by this method.
            if ( currentPage == "SMS" )
            {
                // Uses the same read arguments as the list scan in readSMSThread.
                if ( send ( "AT+CMGR=" + ( (int)_obj ).ToString ( ), 3, 50, 0, out result ) )
                {
                    if ( result[ 1 ] == "OK" || result[ 1 ] == "0" )
                    {
                        // result is reused: findInString reads the modem reply in result[0] before
                        // parseSMS, evaluated second under short-circuit &&, overwrites result
                        // with the parsed fields.
                        if ( findInString ( result[ 0 ], "+CMGR:" ) && parseSMS ( result[ 0 ], out result ) )
                        {
                            _iAsyncResult = SelfRefForm1.BeginInvoke ( new MessageBox_Delegate ( messageBoxInterface ),
                                "Получено новое сообщение", "Внимание", MessageBoxButtons.OK );
                            _iAsyncResult.AsyncWaitHandle.WaitOne ( _interfaceParametrStruct.TimeAsyncResult );

                            // As in readSMSThread, the parsed fields are message, phone number and
                            // date, passed together with the storage index.
                            _iAsyncResult = SelfRefForm1.BeginInvoke ( new NewSMS_Delegate ( newSMSInterface ),
                                (int)_obj, result[ 0 ], result[ 1 ], result[ 2 ] );
                            _iAsyncResult.AsyncWaitHandle.WaitOne ( _interfaceParametrStruct.TimeAsyncResult );

                            _newSMSThreadClose.Set ( );
                            return;
                        }
                    }
                }

                // Shown when the read fails, the reply is not accepted, or parsing fails. No entry
                // is added in that case.
                _iAsyncResult = SelfRefForm1.BeginInvoke ( new MessageBox_Delegate ( messageBoxInterface ),
                                "Ошибка считывания нового сообщения", "Ошибка", MessageBoxButtons.OK );
                _iAsyncResult.AsyncWaitHandle.WaitOne ( _interfaceParametrStruct.TimeAsyncResult );
            }
            else
            {
                // The notice is the same one the SMS page shows on success, but no read is made
                // here.
                _iAsyncResult = SelfRefForm1.BeginInvoke ( new MessageBox_Delegate ( messageBoxInterface ),
                                "Получено новое сообщение", "Внимание", MessageBoxButtons.OK );
                _iAsyncResult.AsyncWaitHandle.WaitOne ( _interfaceParametrStruct.TimeAsyncResult );
            }

            // Reached by every path except the SMS-page success path, which sets the event before
            // its early return.
            _newSMSThreadClose.Set ( );
        }
    }
}
