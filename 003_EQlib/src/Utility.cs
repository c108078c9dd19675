using System;

namespace EQlib
{
    public static class Utility
    {
        public static void AssertTrue(bool condition)
        {
            if (!condition)
                throw new Exception("Assertion failed");
        }
    }
}
