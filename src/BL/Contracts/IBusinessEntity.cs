namespace DoorAndroid.BL.Contracts
{
    /// <summary>
    /// 业务实体接口
    /// </summary>
    public interface IBusinessEntity
    {
        /// <summary>
        /// 作为键的id字段
        /// </summary>
        int ID { get; set; }
    }
}
