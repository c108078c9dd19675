namespace EQlib
{
    public static class Interpolate
    {
        /// <summary>
        /// The value at the timestep, linear between the given timesteps (in ascending order).
        /// False where there is nothing to interpolate from: no values, timesteps and values of
        /// different lengths, or a timestep outside the given ones.
        /// </summary>
        public static bool Linear(int[] timesteps, double[] values, int timestep, out double result)
        {
            result = 0;
            if (timesteps.Length != values.Length)
                return false;

            for (var i = 0; i < timesteps.Length; i++)
            {
                if (timesteps[i] == timestep)
                {
                    result = values[i];
                    return true;
                }
                if (i > 0 && timesteps[i - 1] < timestep && timestep < timesteps[i])
                {
                    var t = (double)(timestep - timesteps[i - 1]) / (timesteps[i] - timesteps[i - 1]);
                    result = values[i - 1] + t * (values[i] - values[i - 1]);
                    return true;
                }
            }
            return false;
        }
    }
}
