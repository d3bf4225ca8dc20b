/*
 * Keeps one shared InfoPopUp reference in a static field.
 */
namespace foo_prettypop
{
    class GetItClass
    {
        /// <summary>
        /// Starts null until assigned; any code in the assembly can replace it.
        /// </summary>
        public static foo_ui_please.InfoPopUp ThisIsIt;
        
    }
}
