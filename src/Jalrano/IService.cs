namespace Jalrano
{
    /// <summary>
    /// 服务标记：启动时每个实现类按作用域注册到容器
    /// </summary>
    public interface IService
    {
    }
}
