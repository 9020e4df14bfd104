/*
 * Holds four public static integer phase counts for history, course and workout transfers.
 */
namespace RenbeDex
{
    public class ProgressConstants
    {
        unsafe public static int RenbeDexNumRxHistoryPhases = 3;
        unsafe public static int RenbeDexNumRxCoursePhases = 4;
        unsafe public static int RenbeDexNumTxCoursePhases = 4;
        unsafe public static int RenbeDexNumTxWorkoutPhases = 2;
    }
}
