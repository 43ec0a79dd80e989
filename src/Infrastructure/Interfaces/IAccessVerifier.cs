/*
 * Checks access to the saved and selected forms paths and the data paths.
 */
using System.Collections.Generic;

namespace Sollavo.IntelliForms.Infrastructure.Interfaces
{
    public interface IAccessVerifier
    {
        bool VerifyAccessToSavedFormsPath();

        bool VerifyAccessToSelectedFormsPath();

        IEnumerable<string> VerifyAccessToDataPaths();
    }
}
