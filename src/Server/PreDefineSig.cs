namespace Server
{
    //数据信号定义
    public static class PreDefineSig
    {
        //连接服务器
        public const string SIG_CONNECT = "local_connect";
        //断开连接服务器
        public const string SIG_DISCONNECT = "local_disconnect";
        //连接失败，无配置选项
        public const string SIG_TIMEOUT = "local_timeout";
        //无连接，无配置选项（网络错误）
        public const string SIG_NOTCONNECT = "local_notconnect";

        //玩家进入房间
        public const string TOSIG_NODE_ENTER = "node_enter";
        //获取玩家自己的userdata
        public const string TOSIG_NODE_GETUSERDATA = "node_getuserdata";
        //发给玩家自己的userdata
        public const string TOSIG_NODE_SENDUSERDATA = "node_senduserdata";
        //玩家离开房间
        public const string TOSIG_NODE_LEAVE = "node_leave";

        //全局信息，无配置选项
        public const string SIG_GLOBAL_MESSAGE = "msg_global";
        //私信，无配置选项
        public const string SIG_USERS_MESSAGE = "msg_user";
    }
}
