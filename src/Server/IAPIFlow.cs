using LitJson;

namespace Server
{
    //命令模式
    public interface IAPIFlow
    {
        //事前操作，如果给出false则不执行后续动作
        bool before(JsonData content);
        //事后操作
        bool after(JsonData content);
    }
}
