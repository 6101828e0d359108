namespace welvabex
{
    // 原生广告的数据信息
    public interface NativeAdData
    {

        // 标题
        string getTitle();
        // 描述
        string getDesc();
        // iConUrl
        string getIconUrl();
        // imageUrl
        string getImgUrl();
        // logoUrl
        string getLogoUrl();
        // 可视曝光
        void onExposured();
        // 点击
        void onClicked();
        // 释放资
        void destroy();

    }
}
