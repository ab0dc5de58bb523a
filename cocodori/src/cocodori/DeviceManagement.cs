/*
 * Finds a USB device by a fixed device-interface class GUID, follows its arrival and removal
 * through window device-change messages, and moves bulk data through a WinUsbDevice. OpenDevice
 * registers the window for notifications of that class, looks up a present device path with the
 * SetupDi functions and sends a mode-reset request through PrintClass. The driver handle opens
 * lazily on the first SendData, and a successful send starts a background thread that passes
 * responses to PrintClass until a read fails or watching is switched off. The connect flag is
 * static and shared by all instances, while the path, driver and watch flags belong to each
 * instance.
 */
using System;
using System.Threading;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace cocodori
{
  class DeviceManagement
  {
    /// <summary>
    /// Windows device-change, notification-flag and SetupDi flag values passed to or compared with
    /// the platform calls below.
    /// </summary>
    internal const int DBT_DEVICEARRIVAL = 0x8000;
    internal const int DBT_DEVICEQUERYREMOVE = 0x8001;
    internal const int DBT_DEVICEQUERYREMOVEFAILED = 0x8002;
    internal const int DBT_DEVICEREMOVEPENDING = 0x8003;
    internal const int DBT_DEVICEREMOVECOMPLETE = 0x8004;
    internal const int DBT_DEVTYP_DEVICEINTERFACE = 5;
    internal const int DBT_DEVTYP_HANDLE = 6;
    internal const int DBT_DEVNODES_CHANGED = 0x0007;
    internal const int DEVICE_NOTIFY_ALL_INTERFACE_CLASSES = 0x00000004;
    internal const int DEVICE_NOTIFY_SERVICE_HANDLE = 1;
    internal const int DEVICE_NOTIFY_WINDOW_HANDLE = 0;
    internal const int WM_DEVICECHANGE = 0x0219;
    internal const int WM_SHNOTIFY = 0x0401;
    internal const int WM_POWER = 0x0218;
    internal const int DIGCF_PRESENT = 0x00000002;
    internal const int DIGCF_DEVICEINTERFACE = 0x00000010;
    /// <summary>
    /// Handle returned by RegisterDeviceNotification; CloseDevice passes it back to
    /// UnregisterDeviceNotification.
    /// </summary>
    private IntPtr deviceNotificationHandle;
    private Thread rcv;
    /// <summary>
    /// Class GUID used both to filter notifications and to enumerate interfaces; DeviceMatch
    /// compares each arrival and removal against it.
    /// </summary>
    private Guid devGuid = new Guid("{914E17EF-D814-4409-ABF6-3DFDD1E8FCC9}");
    private const string WINUSB_DEMO_GUID_STRING = "{914E17EF-D814-4409-ABF6-3DFDD1E8FCC9}";
    /// <summary>
    /// Interface path of the device; empty means none is held, which lets DeviceMatch take the path
    /// from the next matching arrival.
    /// </summary>
    protected string DevicePath = "";

    private WinUsbDevice Usb = new WinUsbDevice();

    private bool bInitialized;                  //少なくとも、１回はindexを読み合わせること。
    private bool bUSBDriver;                    //Driver Open flag
    /// <summary>
    /// Static, so IsDeviceConnect can report it without an instance; written by OpenDevice and
    /// OnDeviceChange.
    /// </summary>
    private static bool bDeviceConnect;         //Device Connect
    private bool bWatchFlg;                     //Start Watch flag

    /// <summary>
    /// Guards USBReceiveStart so only one receive thread is started until USBReceiveStop clears it.
    /// </summary>
    private bool bRcvStart;

    internal DeviceManagement()
    {
      //printClassのstatic変数に自分自身のクラスが使えるように、コピーしておく。
      PrintClass.DeviceClassSet(this);
    }

    /// <summary>
    /// Order matters: registration must succeed before the lookup runs, and the mode reset is sent
    /// only when a path was found. Any failed step returns false and skips the later steps. The
    /// result of InitializeDevice does not change the returned value.
    /// </summary>
    internal bool OpenDevice(IntPtr formHandle)
    {
      bDeviceConnect = RegisterForDeviceNotifications(formHandle, devGuid, ref deviceNotificationHandle);

      if (bDeviceConnect)
      {
        bDeviceConnect = FindDeviceFromGuid(devGuid, ref DevicePath);
        if (bDeviceConnect)
        {
          InitializeDevice();
        }
      }
      return bDeviceConnect;
    }

    //デバイスクローズ
    internal void CloseDevice()
    {
      // Closes the driver handle and stops the receive loop first, then unregisters notifications.
      CloseUSBDevice();
      StopReceivingDeviceNotifications(deviceNotificationHandle);
    }


    //StructLayout.Sequentialは、マネージメント環境へ送るDLL構造体に使う。
    //順番を変えると、エラーになる。
    [StructLayout(LayoutKind.Sequential)]
    internal class DEV_BROADCAST_DEVICEINTERFACE
    {
      /// <summary>
      /// Filter passed to RegisterDeviceNotification; dbcc_name only reserves the start of the
      /// name, so Marshal.SizeOf gives the size stored in dbcc_size.
      /// </summary>
      internal Int32 dbcc_size;
      internal Int32 dbcc_devicetype;
      internal Int32 dbcc_reserved;
      internal Guid dbcc_classguid;
      internal Int16 dbcc_name;
    }


    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    internal class DEV_BROADCAST_DEVICEINTERFACE_1
    {
      /// <summary>
      /// Layout for reading an interface broadcast from LParam, with the class GUID as 16 raw bytes
      /// and room for 255 name characters.
      /// </summary>
      internal Int32 dbcc_size;
      internal Int32 dbcc_devicetype;
      internal Int32 dbcc_reserved;
      //構造体固有の配列を飼うときは、[MarshalAs(UnmanagedType.ByValArray, SizeConst = XX)]を使って定義する。
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16, ArraySubType = UnmanagedType.U1)]
      internal byte[] dbcc_classguid;
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)]
      internal char[] dbcc_name;
    }



    [StructLayout(LayoutKind.Sequential)]
    internal class DEV_BROADCAST_HDR
    {
      /// <summary>
      /// Common header read first from every broadcast, so the device type is checked before the
      /// longer layout is read.
      /// </summary>
      internal Int32 dbch_size;
      internal Int32 dbch_devicetype;
      internal Int32 dbch_reserved;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct SP_DEVICE_INTERFACE_DATA
    {
      /// <summary>
      /// cbSize must hold the marshalled size before SetupDiEnumDeviceInterfaces is called, as
      /// FindDeviceFromGuid sets it.
      /// </summary>
      internal Int32 cbSize;
      internal System.Guid InterfaceClassGuid;
      internal Int32 Flags;
      internal IntPtr Reserved;
    }


    //PATHを読む時、ENUMでアプリケーションがたくさんあり、ユーザーが楽できるように、
    //AutoVに変えた。エラーのとき、"CONFIGRET"などの文字列で出力したほうがユーザーにやさしいので、
    //デバッグ時は、Ansiにしておくこと。リリース時は、AutoにしてもOK
    [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
    internal static extern IntPtr RegisterDeviceNotification(IntPtr hRecipient,
                                                           IntPtr NotificationFilter,
                                                           Int32 Flags);
    [DllImport("setupapi.dll", SetLastError = true)]
    internal static extern int SetupDiCreateDeviceInfoList(
       ref Guid ClassGuid,
       int hwndParent);

    [DllImport("setupapi.dll", SetLastError = true)]
    internal static extern int SetupDiDestroyDeviceInfoList(IntPtr DeviceInfoSet);

    [DllImport("setupapi.dll", SetLastError = true)]
    internal static extern Boolean SetupDiEnumDeviceInterfaces(
       IntPtr DeviceInfoSet,
       IntPtr DeviceInfoData,
       ref Guid InterfaceClassGuid,
       Int32 MemberIndex,
       ref SP_DEVICE_INTERFACE_DATA DeviceInterfaceData);

    //win32exceptionで戻ってくる。
    [DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
    internal static extern IntPtr SetupDiGetClassDevs(                                        //INFファイルの内容を、"class"と"device interfaces"に、まとめて吐き出す。
       ref Guid ClassGuid,
       IntPtr Enumerator,
       IntPtr hwndParent,
       Int32 Flags);

    //win32exceptionで戻ってくる。
    [DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
    internal static extern Boolean SetupDiGetDeviceInterfaceDetail(
       IntPtr DeviceInfoSet,
       ref SP_DEVICE_INTERFACE_DATA DeviceInterfaceData,
       IntPtr DeviceInterfaceDetailData,
       int DeviceInterfaceDetailDataSize,
       ref Int32 RequiredSize,
       IntPtr DeviceInfoData);

    [DllImport("user32.dll", SetLastError = true)]
    internal static extern Boolean UnregisterDeviceNotification(IntPtr Handle);

    //リフレクションで、どこでも、当たるように、スコープを半透明にした。
    public bool OnDeviceChange(System.Windows.Forms.Message m)
    {
      // Only arrival and remove-complete are handled; any other wParam leaves the state unchanged
      // and returns the current connect flag. Exceptions are logged through Form0.ErrCodeMessage
      // and rethrown.
      try
      {
        if (m.WParam.ToInt32() == DBT_DEVICEARRIVAL)
        {
          // DeviceMatch may also store the arrival's path, so the device that just arrived is the
          // one that gets the reset request.
          if (DeviceMatch(m))                                       //デバイスが接続された。
          {
            bDeviceConnect = true;
            InitializeDevice();                                     //デバイスの初期化
          }
        }
        else if (m.WParam.ToInt32() == DBT_DEVICEREMOVECOMPLETE)    //デバイスが取り外された。
        {
          if (DeviceMatch(m))                                       //接続されているデバイスがPCの端子から抜かれた。
          {
            CloseUSBDevice();                                       //USBのアドレス参照OFF
            // Clearing these makes the next arrival count as a fresh device, with its own path, that
            // needs a mode reset again.
            bInitialized = false;
            DevicePath = "";
            bDeviceConnect = false;
          }
        }
      }
      catch (Exception ex)
      {
        Form0.ErrCodeMessage("DEVICE-Change:", ex);
        throw;
      }
      return bDeviceConnect;
    }

    /// <summary>
    /// Read-only view of the static connect flag.
    /// </summary>
    internal static bool IsDeviceConnect
    {
      get
      {
        return bDeviceConnect;
      }
    }

    //デバイスマッチング・・・・・・・・・・・・・・

    protected bool DeviceMatch(System.Windows.Forms.Message m)
    {
      // Returns true only for a device-interface broadcast whose class GUID equals devGuid; other
      // types, such as handle broadcasts, return false without reading the longer layout.
      try
      {
        Int32 stringSize;
        DEV_BROADCAST_DEVICEINTERFACE_1 devBroadcastDeviceInterface =
            new DEV_BROADCAST_DEVICEINTERFACE_1();
        DEV_BROADCAST_HDR devBroadcastHeader = new DEV_BROADCAST_HDR();
        Marshal.PtrToStructure(m.LParam, devBroadcastHeader);

        if (devBroadcastHeader.dbch_devicetype == DBT_DEVTYP_DEVICEINTERFACE)
        {
          // Name length in characters from the broadcast size: for a dbch_size of 92, (92 - 32) /
          // 2 gives 30, and the path is built from the first 30 characters of dbcc_name.
          stringSize = (devBroadcastHeader.dbch_size - 32) / 2;              //デバイス名の文字数をセットして、
          devBroadcastDeviceInterface.dbcc_name = new char[stringSize + 1];                   //配列に変換。
          Marshal.PtrToStructure(m.LParam, devBroadcastDeviceInterface);
          Guid devBroadcast = new Guid(devBroadcastDeviceInterface.dbcc_classguid);
          if (devGuid.CompareTo(devBroadcast) == 0)                 //指定されているGuidがデバイスドライバのものであること。
          {
            // Only an arrival while no path is held sets the path. A removal clears it in
            // OnDeviceChange, so a device plugged into another port is opened on its new path.
            if (DevicePath.CompareTo("") == 0)                      //USB新規の場合だけ、handleファイルをオープン。
            {
              DevicePath = new string(devBroadcastDeviceInterface.dbcc_name, 0, stringSize);
            }
            return true;
          }
        }

        return false;
      }
      catch (Exception ex)
      {
        Form0.ErrCodeMessage("DEVICE-Match:", ex);
        throw;
      }
    }


    private bool FindDeviceFromGuid(Guid myGuid, ref string devicePathName)
    {
      Int32 memberIndex = 0;
      IntPtr pDevicePathName = IntPtr.Zero;
      Boolean bResult = false;

      IntPtr deviceInfoSet = new IntPtr();
      bool isOut = false;
      int requiredSize = 0;
      SP_DEVICE_INTERFACE_DATA deviceInterfaceData = new SP_DEVICE_INTERFACE_DATA();

      // Enumerates each present interface of the class, index by index, until
      // SetupDiEnumDeviceInterfaces returns false. Each match overwrites devicePathName, so with
      // several devices the last one enumerated wins, and true means at least one was found.
      try
      {
        //デバイス情報を入手
        deviceInfoSet = SetupDiGetClassDevs(ref myGuid, IntPtr.Zero, IntPtr.Zero, (DIGCF_PRESENT | DIGCF_DEVICEINTERFACE));
        memberIndex = 0;
        deviceInterfaceData.cbSize = Marshal.SizeOf(deviceInterfaceData);
        do
        {
          bool result = SetupDiEnumDeviceInterfaces(deviceInfoSet, IntPtr.Zero, ref myGuid, memberIndex, ref deviceInterfaceData);
          if (!result)
          {
            isOut = true;
          }
          else
          {
            // The first detail call passes no buffer and only fills requiredSize, which sizes the
            // buffer allocated next.
            result = DeviceManagement.SetupDiGetDeviceInterfaceDetail(deviceInfoSet, ref deviceInterfaceData, IntPtr.Zero, 0,
            ref requiredSize, IntPtr.Zero);
            // The buffer from the previous index is freed before a new one is allocated, so one is
            // held at a time and finally frees the last.
            if (pDevicePathName != IntPtr.Zero)
            {
              Marshal.FreeHGlobal(pDevicePathName);
            }
            pDevicePathName = Marshal.AllocHGlobal(requiredSize);
            // The detail structure's size field must hold the size of its fixed part, not the
            // buffer's: 4 plus one character on 32-bit, 8 on 64-bit.
            Marshal.WriteInt32(pDevicePathName, (IntPtr.Size == 4) ? (4 + Marshal.SystemDefaultCharSize) : 8);
            result = DeviceManagement.SetupDiGetDeviceInterfaceDetail(deviceInfoSet, ref deviceInterfaceData, pDevicePathName,
              requiredSize, ref requiredSize, IntPtr.Zero);
            // The path text starts right after the 4-byte size field.
            IntPtr pDevicePath = new IntPtr(pDevicePathName.ToInt64() + 4);
            devicePathName = Marshal.PtrToStringAuto(pDevicePath);
            bResult = true;
          }
          memberIndex = memberIndex + 1;
        } while (!isOut);

        return bResult;
      }
      catch (Exception ex)
      {
        Form0.ErrCodeMessage("DEVICE-FindDevice:", ex);
        throw;
      }
      finally
      {
        if (pDevicePathName != IntPtr.Zero)
        {
          Marshal.FreeHGlobal(pDevicePathName);
        }
        // The enumeration set is released on every exit, the rethrow included.
        if (deviceInfoSet != IntPtr.Zero)
        {
          DeviceManagement.SetupDiDestroyDeviceInfoList(deviceInfoSet);
        }
      }
    }

    private bool RegisterForDeviceNotifications(IntPtr formHandle, Guid classGuid,
        ref IntPtr deviceNotificationHandle)
    {
      DEV_BROADCAST_DEVICEINTERFACE devBroadcastDeviceInterface = new DEV_BROADCAST_DEVICEINTERFACE();
      IntPtr devBroadcastDeviceInterfaceBuffer = IntPtr.Zero;
      Int32 size = 0;
      bool bRet;

      try
      {
        // The filter is built in managed memory, copied to unmanaged memory for the call and freed
        // in finally; without the all-interface-classes flag, only the given class GUID is
        // reported to the window.
        size = Marshal.SizeOf(devBroadcastDeviceInterface);
        devBroadcastDeviceInterface.dbcc_size = size;                                                                   //すべてのドライバをデバイス通知
        devBroadcastDeviceInterface.dbcc_devicetype = DBT_DEVTYP_DEVICEINTERFACE;                                       //タイプをデバイスインターフェースタイプに。
        devBroadcastDeviceInterface.dbcc_reserved = 0;
        devBroadcastDeviceInterface.dbcc_classguid = classGuid;

        devBroadcastDeviceInterfaceBuffer = Marshal.AllocHGlobal(size);
        Marshal.StructureToPtr(devBroadcastDeviceInterface, devBroadcastDeviceInterfaceBuffer, true);
        // 1:service 0:window
        deviceNotificationHandle = RegisterDeviceNotification(formHandle, devBroadcastDeviceInterfaceBuffer,
            DEVICE_NOTIFY_WINDOW_HANDLE);
        Marshal.PtrToStructure(devBroadcastDeviceInterfaceBuffer, devBroadcastDeviceInterface);

        // A zero handle means registration failed.
        if (deviceNotificationHandle == IntPtr.Zero)
        {
          bRet = false;
        }
        else
        {
          bRet = true;
        }
      }
      catch (Exception ex)
      {
        Form0.ErrCodeMessage("DEVICE-Register:", ex);
        throw;
      }
      finally
      {
        if (devBroadcastDeviceInterfaceBuffer != IntPtr.Zero)
        {
          Marshal.FreeHGlobal(devBroadcastDeviceInterfaceBuffer);
        }
      }
      return bRet;
    }

    private void StopReceivingDeviceNotifications(IntPtr deviceNotificationHandle)
    {
      try
      {
        // Exceptions from unregistering are logged and rethrown; the handle field is left as it
        // is.
        UnregisterDeviceNotification(deviceNotificationHandle);
      }
      catch (Exception ex)
      {
        Form0.ErrCodeMessage("DEVICE-Unregister:", ex);
        throw;
      }
    }

    //デバイスの初期化（コピーだけじゃ、なんのバグか、わからなかった。）
    protected bool InitializeDevice()
    {
      // Sends a normal-mode reset through PrintClass and records in bInitialized whether it
      // succeeded; a removal clears that flag again.
      bool bRet = false;

      bRet = PrintClass.Send_ModeResetReq((uint)PrintClass.MODE_RESET_REQ_MODE.NORMAL);  //デバイスに「モードリセット」命令送信
      bInitialized = bRet;

      return bRet;
    }


    //Driverを確かめて、USBに接続されているデバイスが正しいことを調べる。
    //DriverOpenせずに、CloseDriverすると、例外が出るので、DriverOpenFlagを作る。
    private bool DriverOpen()
    {
      // Opens the handle for DevicePath and initialises it through WinUsbDevice; exceptions are
      // logged but not rethrown, so any failure gives false and SendData tries again on its next
      // call.
      bool bRet = false;

      try
      {
        if (Usb.GetDeviceHandle(DevicePath))
        {
          bRet = Usb.InitializeDevice();
        }
      }
      catch (Exception ex)
      {
        Form0.ErrCodeMessage("DriverOpen:", ex);
      }

      return bRet;
    }

    //Driver Handle OFF 
    internal void CloseUSBDevice()
    {
      // Cleared before the check, so a running receive loop stops after its current read even when
      // no driver is open.
      bWatchFlg = false;

      try
      {
        // Only an opened driver is torn down, since closing an unopened one throws; bUSBDriver is
        // reset so the next SendData reopens it.
        if (bUSBDriver)
        {
          PrintClass.PrintAbortReset();
          USBReceiveStop();
          Usb.CloseDeviceHandle();
          bUSBDriver = false;
        }
      }
      catch (Exception ex)
      {
        Form0.ErrCodeMessage("CloseUSBDevice:", ex);
      }
    }

    //USBの書き込みドライバ
    internal bool SendData(ref byte[] buffer, UInt32 bytesToSend)
    {
      // Opens the driver on first use, writes the buffer as one bulk transfer, and only after a
      // successful write starts the receive thread that collects the reply.
      bool bRet = false;

      if (!bUSBDriver)                                    //最初に、デバイスドライバを開く。
      {
        bUSBDriver = DriverOpen();
      }
      if (bUSBDriver)
      {
        bRet = Usb.SendBulkTransfer(ref buffer, bytesToSend);          //USBドライバで、一定送信対応のUSBにデータを書き込む。
      }
      if (bRet)                                           //書き込めたら、バックグラウンドで待受
      {
        USBReceiveStart();
      }

      return bRet;
    }

    internal bool ReceiveData(ref byte[] buffer, UInt32 BufferSize, ref UInt32 ReadBytes)
    {
      bool bRet = false;

      // Reads synchronously, and returns false without reading while the driver is closed.
      if (bUSBDriver)
      {
        Usb.ReadBulkTransfer(BufferSize, ref buffer, ref ReadBytes, ref bRet);
      }
      return bRet;
    }

    internal void USBReceiveStart()
    {
      if (!bRcvStart)
      {
        try
        {
          // A new thread on each start; the bRcvStart check keeps a second one from starting while
          // one is flagged as running.
          rcv = new Thread(new ThreadStart(WatchReceiving));    //データ受信
          bWatchFlg = true;                                     //データ受信Flag
          bRcvStart = true;
          rcv.Start();
        }
        catch (Exception e)
        {
          Form0.ErrCodeMessage("USBReceiveStar", e);
        }
      }
    }

    internal void USBReceiveStop()
    {
      // Only flags are cleared; a read already in progress in WatchReceiving is not interrupted,
      // and the loop ends once that read returns.
      bWatchFlg = false;
      bRcvStart = false;
      PrintClass.SetWatchStatus = false;
    }

    //バックグラウンド受信でやり取りしている。
    internal void WatchReceiving()
    {
      byte[] buf = new byte[512];
      bool bRet = false;
      UInt32 outSize = 0;

      try
      {
        // Each read asks for up to 512 bytes and hands the bytes received to
        // PrintClass.Receive_CommonRsp; a failed read marks the status unavailable and ends the
        // loop.
        while (bWatchFlg)                                           //通信時だけ、受信開始
        {
          Usb.ReadBulkTransfer(512, ref buf, ref outSize, ref bRet);
          if (bRet)
          {
            PrintClass.Receive_CommonRsp(buf, outSize);
          }
          else
          {
            PrintClass.IsStatusEnable = false;
            break;
          }
        }
      }
      catch (ThreadAbortException)
      {
        // The thread abort is cancelled so the finally block and CloseUSBDevice still run.
        Thread.ResetAbort();
      }
      catch (Exception ex)
      {
        Form0.ErrCodeMessage("DEVICE-Read:", ex);
      }
      finally
      {
        // The read pipe is aborted on every exit from the loop.
        Usb.UsbAbortReadPipe();
      }

      // Closing here resets the driver and receive flags, so the next SendData reopens the device
      // and starts a new thread.
      CloseUSBDevice();
     }

  }
}
