namespace CyneTra {
    public class OzIntPtr
    {
        /// <summary>
        /// Callers treat -1 as "no value set yet".
        /// </summary>
        public int Val = -1; // default is invalid
    }
}
