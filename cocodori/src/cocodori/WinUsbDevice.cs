/*
 * Drives a printer's bulk pipes through WinUSB. GetDeviceHandle opens the device path,
 * InitializeDevice binds WinUSB to that handle and records the bulk IN and OUT pipe IDs from
 * alternate setting 0, and SendBulkTransfer and ReadBulkTransfer then move bytes through those
 * pipes. The file handle, the WinUSB handle and both pipe IDs are instance state shared by all
 * calls, so the methods must run in that order. UsbAbortReadPipe cancels a pending read.
 * CloseDeviceHandle frees the WinUSB handle before closing the file handle.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace cocodori
{
  /// <summary>
  /// WinUSB でプリンタのバルク IN/OUT パイプを扱う
  /// </summary>
  class WinUsbDevice
  {
    internal const uint GENERIC_READ = 0x80000000;
    internal const uint GENERIC_WRITE = 0x40000000;
    internal const uint FILE_SHARE_READ = 0x00000001;
    internal const uint FILE_SHARE_WRITE = 0x00000002;
    internal const uint OPEN_EXISTING = 3;
    internal const uint FILE_ATTRIBUTE_NORMAL = 0x00000080;
    internal const uint FILE_FLAG_OVERLAPPED = 0x40000000;
    internal const int UsbdPipeTypeBulk = 2;

    /// <summary>
    /// Pack = 1 lays out the nine one-byte fields back to back, in the same order as the native
    /// descriptor.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct USB_INTERFACE_DESCRIPTOR
    {
      internal byte bLength;
      internal byte bDescriptorType;
      internal byte bInterfaceNumber;
      internal byte bAlternateSetting;
      internal byte bNumEndpoints;
      internal byte bInterfaceClass;
      internal byte bInterfaceSubClass;
      internal byte bInterfaceProtocol;
      internal byte iInterface;
    }

    /// <summary>
    /// The layout is sequential, so the field order here must stay the same as the native
    /// structure's.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct WINUSB_PIPE_INFORMATION
    {
      internal int PipeType;
      internal byte PipeId;
      internal ushort MaximumPacketSize;
      internal byte Interval;
    }

    [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
    internal static extern SafeFileHandle CreateFile(String lpFileName, UInt32 dwDesiredAccess, UInt32 dwShareMode,
        IntPtr lpSecurityAttributes, UInt32 dwCreationDisposition, UInt32 dwFlagsAndAttributes, IntPtr hTemplateFile);

    [DllImport("winusb.dll", SetLastError = true)]
    internal static extern Boolean WinUsb_Initialize(SafeFileHandle DeviceHandle, ref IntPtr InterfaceHandle);

    [DllImport("winusb.dll", SetLastError = true)]
    internal static extern Boolean WinUsb_QueryInterfaceSettings(IntPtr InterfaceHandle, Byte AlternateInterfaceNumber,
        ref USB_INTERFACE_DESCRIPTOR UsbAltInterfaceDescriptor);

    [DllImport("winusb.dll", SetLastError = true)]
    internal static extern Boolean WinUsb_QueryPipe(IntPtr InterfaceHandle, Byte AlternateInterfaceNumber, Byte PipeIndex,
        ref WINUSB_PIPE_INFORMATION PipeInformation);

    [DllImport("winusb.dll", SetLastError = true)]
    internal static extern Boolean WinUsb_WritePipe(IntPtr InterfaceHandle, Byte PipeID, Byte[] Buffer,
        UInt32 BufferLength, ref UInt32 LengthTransferred, IntPtr Overlapped);

    [DllImport("winusb.dll", SetLastError = true)]
    internal static extern Boolean WinUsb_ReadPipe(IntPtr InterfaceHandle, Byte PipeID, Byte[] Buffer,
        UInt32 BufferLength, ref UInt32 LengthTransferred, IntPtr Overlapped);

    [DllImport("winusb.dll", SetLastError = true)]
    internal static extern Boolean WinUsb_AbortPipe(IntPtr InterfaceHandle, Byte PipeID);

    [DllImport("winusb.dll", SetLastError = true)]
    internal static extern Boolean WinUsb_Free(IntPtr InterfaceHandle);

    private SafeFileHandle deviceHandle;
    private IntPtr winUsbHandle = IntPtr.Zero;
    private byte bulkInPipe;
    private byte bulkOutPipe;

    //デバイスパスからファイルハンドルを開く
    internal bool GetDeviceHandle(string devicePathName)
    {
      // The handle is opened for read and write with shared access and FILE_FLAG_OVERLAPPED, which
      // WinUsb_Initialize expects. A failed open gives an invalid handle, not an exception.
      deviceHandle = CreateFile(devicePathName, (GENERIC_WRITE | GENERIC_READ), (FILE_SHARE_READ | FILE_SHARE_WRITE),
          IntPtr.Zero, OPEN_EXISTING, (FILE_ATTRIBUTE_NORMAL | FILE_FLAG_OVERLAPPED), IntPtr.Zero);

      return !deviceHandle.IsInvalid;
    }

    //WinUSBを初期化して、バルクIN/OUTのパイプを探す
    internal bool InitializeDevice()
    {
      USB_INTERFACE_DESCRIPTOR ifaceDescriptor = new USB_INTERFACE_DESCRIPTOR();
      WINUSB_PIPE_INFORMATION pipeInfo = new WINUSB_PIPE_INFORMATION();

      // On success, winUsbHandle holds the interface handle that every later WinUsb_ call and
      // CloseDeviceHandle use.
      if (!WinUsb_Initialize(deviceHandle, ref winUsbHandle))
      {
        return false;
      }
      if (!WinUsb_QueryInterfaceSettings(winUsbHandle, 0, ref ifaceDescriptor))
      {
        return false;
      }
      // Endpoint indexes run from 0 to bNumEndpoints - 1. Each bulk endpoint overwrites the field
      // for its direction. For example, endpoints 0x81 and 0x02 give bulkInPipe 0x81 and
      // bulkOutPipe 0x02, and if there are two bulk IN endpoints, the later one wins.
      for (byte i = 0; i < ifaceDescriptor.bNumEndpoints; i++)
      {
        WinUsb_QueryPipe(winUsbHandle, 0, i, ref pipeInfo);
        if (pipeInfo.PipeType == UsbdPipeTypeBulk)
        {
          // 最上位ビットが立っていればIN
          if ((pipeInfo.PipeId & 0x80) == 0x80)
          {
            bulkInPipe = pipeInfo.PipeId;
          }
          else
          {
            bulkOutPipe = pipeInfo.PipeId;
          }
        }
      }
      // Zero is the fields' default, so initialization succeeds only when both an IN and an OUT
      // bulk pipe were seen.
      return (bulkInPipe != 0) && (bulkOutPipe != 0);
    }

    internal bool SendBulkTransfer(ref byte[] buffer, UInt32 bytesToSend)
    {
      UInt32 bytesSent = 0;

      // Because Overlapped is IntPtr.Zero, the call blocks until the write completes. bytesSent is
      // dropped, and only the success flag is returned.
      return WinUsb_WritePipe(winUsbHandle, bulkOutPipe, buffer, bytesToSend, ref bytesSent, IntPtr.Zero);
    }

    //プリンタから応答が来るまで待つ
    internal void ReadBulkTransfer(UInt32 bytesToRead, ref byte[] buffer, ref UInt32 bytesRead, ref bool success)
    {
      // This blocks until data arrives or the pipe is aborted. bytesRead receives the count
      // actually read, which can be less than bytesToRead.
      success = WinUsb_ReadPipe(winUsbHandle, bulkInPipe, buffer, bytesToRead, ref bytesRead, IntPtr.Zero);
    }

    internal void UsbAbortReadPipe()
    {
      // The abort is skipped until WinUsb_Initialize has succeeded, and again after
      // CloseDeviceHandle.
      if (winUsbHandle != IntPtr.Zero)
      {
        WinUsb_AbortPipe(winUsbHandle, bulkInPipe);
      }
    }

    internal void CloseDeviceHandle()
    {
      if (winUsbHandle != IntPtr.Zero)
      {
        // Zeroing the field after WinUsb_Free stops a repeated close, or a later abort, from using
        // the freed handle.
        WinUsb_Free(winUsbHandle);
        winUsbHandle = IntPtr.Zero;
      }
      // deviceHandle is null if GetDeviceHandle was never called.
      if (deviceHandle != null && !deviceHandle.IsInvalid)
      {
        deviceHandle.Close();
      }
    }
  }
}
