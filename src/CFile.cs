/*
 * Wraps Directory.CreateDirectory, which also creates any missing parent folders.
 */
using System.IO;

// 檔案工具
public static class CFile
{
    // 建立資料夾 (已存在則不動作)
    public static void CreateDirectory(string path)
    {
        Directory.CreateDirectory(path);
    }
}
