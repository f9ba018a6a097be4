/*
 * Wraps a native NetWork library behind a lazily created singleton. Receive stores the byte count
 * in res, and GetStringAndLength sizes its buffers from res, so it must follow a Receive on the
 * same instance. Text in both directions is encoded according to the system default encoding, and
 * incoming ANSI colour codes are swapped for MyGlobal's BBC colour strings.
 */
using System;
using System.Runtime.InteropServices;

public class MyNetWork
{
	private static MyNetWork m_Instance = null;
    [DllImport("NetWork")]
    public static extern void CreateNet(string addr);

    [DllImport("NetWork")]
    public static extern void CloseNet();

    [DllImport("NetWork")]
    public static extern void NetSend(Byte[] buf, Int32 len);

    [DllImport("NetWork")]
    public static extern int NetReceive(Byte[] buf);

    [DllImport("NetWork")]
    public static extern int GetChars(Byte[] data, Byte[] p, int len, int pos);

    private int res;

    public static MyNetWork GetInstance()  
    {  
        if(m_Instance == null)  
        {  
            m_Instance = new MyNetWork();  
        }  
        return m_Instance;  
    }  

    public int Receive(ref Byte[] data){
        res = NetReceive(data);
        return res;
    }

    private String ReplaceColor(String str){
        for (int i = 0; i < MyGlobal.AnsiColor.Length; i++)
        {
            str = str.Replace(MyGlobal.AnsiColor[i], MyGlobal.BBCColor[i]);
        }
        return str;
    }

    public int GetStringAndLength(Byte[] buf, ref String msg, int pos)
    {
        // If pos exceeds res, the array size is negative and this line throws.
        byte[] data = new byte[res-pos];
        int length = GetChars(buf, data, res, pos); 
        byte[] b = new byte[length];
        Array.Copy(data,b,length);
        if (System.Text.Encoding.Default.EncodingName == "Chinese Simplified (GB2312)")
        {
			msg = ReplaceColor(MyGlobal.Utf8ToDefault(b));
        }
        else
        {
            msg = ReplaceColor(System.Text.Encoding.Default.GetString(b));
        }
        // Returns one more than the bytes kept. For example, GetChars reporting 5 gives 6.
        return length+1;
    }

    public void Create(String addr){
        if(addr == String.Empty || addr.Equals(String.Empty))
            return;
        CreateNet(addr);
    }

    public void Close(){
        CloseNet();
    }

    public void Send(string str){
        byte[] b;
        // On a GB2312 default encoding, outgoing text is sent as UTF-8. Otherwise it uses the
        // default encoding.
        if (System.Text.Encoding.Default.EncodingName == "Chinese Simplified (GB2312)")
        {
            b = System.Text.Encoding.UTF8.GetBytes(str);
        }
        else
        {
            b = System.Text.Encoding.Default.GetBytes(str);
        }
        NetSend(b, b.Length);
    }
}
