/*
 * Names a week within a month, numbered from zero, with Last as four.
 */
namespace QuareTia.Scheduler
{
    public enum WeekOfMonth : int
    {
        First = 0,

        Second = 1,

        Third = 2,

        Forth = 3,
        
        Last = 4
    }
}
