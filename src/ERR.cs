/*
 * Error codes numbered upward from 0x1001, so RESPONSE is 0x1002 and AUTH is 0x1008.
 */
namespace DoorAndroid
{
    public enum ERR
    {
        DISCONNECT = 0x1001,    // 未连接网络
        RESPONSE,               // 无响应
        JSONFORMAT,             // json格式错误
        JSONFAIL,               // json数据语义错误
        DOORFAIL,               // 解析开门时socket通信失败
        VERSION,                // 获取的版本有误
        INDEX,                  // 获取首页数据有误
        AUTH
    }
}
