/**
 * PK 消息的返回码常量：与 BeginPKResponse/ReadyResponse 的 Code 比较
 */

public static class ResponseCode
{
  public const Code RES_SUCCESS = Code.Ok;
}
