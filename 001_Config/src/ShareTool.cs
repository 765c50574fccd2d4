using System;
using com.google.zxing;
using com.google.zxing.common;
using com.google.zxing.qrcode;
using UnityEngine;

// Sharing: the player's QR share link and its QR picture, QR codes of other links, reading a QR
// code from camera pixels, and the share targets (no share SDK exists here, so a share is logged).
public class ShareTool : MonoBehaviour
{
    public static ShareTool Instance;

    private const int QRSize = 300;

    public string QRShareUrl = string.Empty;
    public string ShortQRShareUrl = string.Empty;
    public string shareContent = string.Empty;
    public Texture2D CurrTexture2D;

    void Awake()
    {
        Instance = this;
    }

    // Builds the share link of the logged-in player from the QR_SHARE_URL setting.
    public void QRInit()
    {
        Config.ConfigObj.GameConfig config = Config.ConfigObj.GameConfig.Get("QR_SHARE_URL");
        QRShareUrl = config == null ? string.Empty : config.Key + "?id=" + LocalDataManager.ID + "&Account=" + Uri.EscapeDataString(LocalDataManager.PlayerAccount);
        ShortQRShareUrl = string.Empty;
        CurrTexture2D = null;
    }

    // No link shortener is reachable, so the short link is the link itself.
    public void CheckShareUrl()
    {
        if (string.IsNullOrEmpty(ShortQRShareUrl))
        {
            ShortQRShareUrl = QRShareUrl;
        }
    }

    // A black-on-white QR picture of the text.
    public Texture2D CreateQRCode(string text)
    {
        ByteMatrix matrix = new QRCodeWriter().encode(text ?? string.Empty, BarcodeFormat.QR_CODE, QRSize, QRSize);
        Texture2D texture = new Texture2D(matrix.Width, matrix.Height);
        Color[] pixels = new Color[matrix.Width * matrix.Height];
        for (int y = 0; y < matrix.Height; y++)
        {
            for (int x = 0; x < matrix.Width; x++)
            {
                // Texture rows run bottom-up.
                pixels[(matrix.Height - 1 - y) * matrix.Width + x] = matrix.get_Renamed(x, y) == 0 ? Color.black : Color.white;
            }
        }
        texture.SetPixels(pixels);
        texture.Apply();
        return texture;
    }

    // The QR picture of the share link, made once (or again when refresh is set).
    public void GetQRPic(Action<Texture2D> callBack, bool refresh)
    {
        if (CurrTexture2D == null || refresh)
        {
            CurrTexture2D = CreateQRCode(QRShareUrl);
        }
        callBack(CurrTexture2D);
    }

    // Calls back with the text of a QR code found in the pixels; nothing when none is found.
    public void ReadQRCode(Color[] pixels, int width, int height, Action<string> callBack)
    {
        Result result = new QRCodeReader().decode(new BinaryBitmap(pixels, width, height));
        if (result != null)
        {
            callBack(result.Text);
        }
    }

    public void InitShareSDK()
    {
        Debuger.Log("Share SDK: none");
    }

    public void ShowShareView(ShareUIButton.ButtonType target, int endType)
    {
        Debuger.Log("Share to " + target + " (end " + endType + "): " + shareContent);
    }
}
