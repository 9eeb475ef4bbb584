/*
 * Declares a dual COM interface for showing a report by form ID.
 */
using System;
using System.Runtime.InteropServices;

namespace DynamicForms
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("CBA85B94-9C11-43ad-84F6-30B90145FD3E")]
    public interface IDynamicReport
    {
        [DispId(0)]
        void ShowReport(Object FormID);
    }
}
