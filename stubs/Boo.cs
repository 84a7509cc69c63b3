// Stand-in for the Boo language runtime that the scripts' compiled code calls: unboxing of
// numbers.
using System;
using System.Globalization;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static int UnboxInt32(object value) => Convert.ToInt32(value, CultureInfo.InvariantCulture);
        public static float UnboxSingle(object value) => Convert.ToSingle(value, CultureInfo.InvariantCulture);
    }
}
