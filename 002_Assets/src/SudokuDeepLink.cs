using System;
using System.Runtime.InteropServices;
using System.Text;
using Assets.BrareNia.Views;
using Assets.Scripts.Model;
using Assets.Scripts.Services;
using Assets.Sudoku.Sudoku.Solver.Data;
using UnityEngine;
using Random = UnityEngine.Random;

public class SudokuDeepLink : IoView, IDeepLinkingService
{

    #region Delegates
    public delegate void UnityCallbackDelegate(IntPtr objectName, IntPtr commandName, IntPtr commandData);

    private static UnityCallbackDelegate CallBack;
    #endregion
#if UNITY_IPHONE && !UNITY_EDITOR
    [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)] 
    private static extern void DeepLink_ConnectCallback([MarshalAs(UnmanagedType.FunctionPtr)]UnityCallbackDelegate callbackName);

	[DllImport("__Internal", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)] 
    private static extern void DeepLink_Reset();

    [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)] 
    private static extern string DeepLink_GetURL();
  
#else
    private static void DeepLink_ConnectCallback(UnityCallbackDelegate callbackName)
    {

    }

    private static void DeepLink_Reset()
    {
        
    }

    private static string DeepLink_GetURL()
    {
        return string.Empty;
    }

#endif

    protected override void Start()
    {
        base.Start();

        CallBack = MacDeepLink;

        Debug.Log("PLugin Start");

        DeepLink_ConnectCallback(CallBack);

        var arrArgs = Environment.GetCommandLineArgs();
        if (arrArgs == null)
            return;

        var sb = new StringBuilder();

        sb.AppendLine("___ARGS");

        foreach (var arg in arrArgs)
        {
            sb.AppendLine(arg);
        }

        Debug.Log(sb.ToString());
    }

    public void MacDeepLink(IntPtr objectName, IntPtr commandName, IntPtr commandData)
    {
        try
        {

            var cmdData = Marshal.PtrToStringAuto(commandData);
            if (string.IsNullOrEmpty(cmdData))
            {
                return;
            }

            var url = DeepLink_GetURL();
            ReceiveDeeplink(url);
            DeepLink_Reset();

        }
        catch (Exception)
        {
        }
    }

    public void ReceiveDeeplink(string deeplink)
    {
        Debug.Log("ReceiveDeeplink " + deeplink);

        deeplink = WWW.UnEscapeURL(deeplink);

        var queryString = deeplink.Substring(deeplink.IndexOf("?", StringComparison.CurrentCulture) + 1);
        queryString = DecryptParam(queryString);

        var parameters = queryString.Split(new[] { "=", "&" }, StringSplitOptions.RemoveEmptyEntries);
        var mode = "u";
        if (parameters.Length >= 2)
        {
            mode = parameters[0];
            var code = parameters[1];
            switch (mode)
            {
                case "d":
                case "p":
                    {
                        string seed; Grading grading;
                        if (ShareService.TryReadGameSeed(code, out seed, out grading))
                            TriggerOnDeepLinking(new DeepLinkingData() { Grading = grading, Seed = seed, IsDailyChallenge = mode == "d"});
                    }
                    break;
                case "c":
                    {
                        TriggerOnDeepLinking(new DeepLinkingData() { CoopMatchCode = code });
                    }
                    break;
                default:
                    break;
            }
        }

        GetService<AnalyticsService>().ReportDeepLinking(mode);
    }

    private string DecryptParam(string queryString)
    {
        try
        {
            queryString = queryString.Substring(queryString.IndexOf("q=") + 2);
            var parameters = queryString.Split(new[] { "&" }, StringSplitOptions.RemoveEmptyEntries);
            return SimpleCrypto.Decrypt(parameters[0]);
        }
        catch (Exception)
        {
        }

        return string.Empty;
    }

    public event Action<DeepLinkingData> OnDeepLinking;

    public DeepLinkingData LastData { get; set; }

    protected virtual void TriggerOnDeepLinking(DeepLinkingData obj)
    {
        var handler = OnDeepLinking;
        if (handler != null)
        {
            handler(obj);
            LastData = null;

        }
        else
            LastData = obj;
    }
}
