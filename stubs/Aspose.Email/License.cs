// Stand-in for Aspose.Email (needs a paid key): License refuses every licence, so the licence check stays in force.
using System;

namespace Aspose.Email
{
    public class License
    {
        public void SetLicense(string licenseName)
        {
            throw new InvalidOperationException($"The licence is not valid: {licenseName}");
        }
    }
}
