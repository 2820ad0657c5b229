namespace DoorAndroid.BL.Contracts
{
    /// <summary>
    /// 下拉菜单选项接口
    /// </summary>
    public interface IOptionEntity
    {
        /// <summary>
        /// 作为索引的key字段
        /// </summary>
        string KEY { get; set; }
    }
}
