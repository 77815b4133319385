using EvneZa.AdminApplication.DataItem;
using EvneZa.AdminApplication.Entity;
using Jalrano;
using Microsoft.EntityFrameworkCore;

namespace EvneZa.AdminApplication.Application;

public class DataItemApplication : IService
{
    private readonly DataItemService dataItemService;

    private readonly DataItemDetailService dataItemDetailService;
    
    public DataItemApplication(DataItemService dataItemService, DataItemDetailService dataItemDetailService)
    {
        this.dataItemService = dataItemService;
        this.dataItemDetailService = dataItemDetailService;
    }
    
    #region 数据字典
    /// <summary>
    /// 获取实体
    /// </summary>
    /// <param name="keyValue"></param>
    /// <returns></returns>
    public async Task<DataItemEntity> Entity(string keyValue)
    {
        return await dataItemService.Find().FirstOrDefaultAsync(t=>t.ItemId==keyValue);
    }
    /// <summary>
    /// 删除实体
    /// </summary>
    /// <param name="keyValue"></param>
    /// <returns></returns>
    public async Task<int> Remove(string keyValue)
    {
        // Collects the category's detail rows (ItemId) and its child categories (ParentId), so
        // they are deleted with the category itself.
        var detailEntity = await dataItemDetailService.Find().Where(t=>t.ItemId==keyValue).ToListAsync();
        var dataItemList = await dataItemService.Find().Where(t=>t.ParentId==keyValue).ToListAsync();
        
        var entity = await dataItemService.Find().FirstOrDefaultAsync(t=>t.ItemId==keyValue);
        // Details go first, then child categories, then the category, so no rows are left pointing
        // at a parent that is gone. Only direct children are removed, not deeper levels. The
        // result is always 1.
        await dataItemDetailService.RemoveRangeAsync(detailEntity);
        await dataItemService.RemoveRangeAsync(dataItemList);
        await dataItemService.RemoveAsync(entity);
        return 1;
    }
    /// <summary>
    /// 保存实体数据
    /// </summary>
    /// <param name="entity"></param>
    /// <returns></returns>
    public async Task<int> SaveForm(DataItemEntity entity)
    {
        return await dataItemService.SaveForm(entity);
    }
    /// <summary>
    /// 获取列表数据带排序
    /// </summary>
    /// <returns></returns>
    public async Task<List<DataItemEntity>> List()
    {
        return await dataItemService.Find().AsNoTracking().OrderBy(o=>o.SortCode).ToListAsync();
    }
    #endregion
    
    #region 数据子典
    /// <summary>
    /// 获取字典详细实体
    /// </summary>
    /// <param name="keyValue"></param>
    /// <returns></returns>
    public async Task<DataItemDetailEntity> DetailEntity(string keyValue)
    {
        return await dataItemDetailService.Find().FirstOrDefaultAsync(t=>t.ItemDetailId==keyValue);
    }
    /// <summary>
    /// 删除明细实体
    /// </summary>
    /// <param name="keyValue"></param>
    /// <returns></returns>
    public async Task<int> DetailRemove(string keyValue)
    {
        return await dataItemDetailService.Remove(keyValue);
    }
    /// <summary>
    /// 获取字典详细列表数据
    /// </summary>
    /// <param name="keyValue"></param>
    /// <returns></returns>
    public async Task<List<DataItemDetailEntity>> DetailList(string keyValue)
    {
        // Details belong to a category through ItemId, read untracked and ordered by SortCode.
        return await dataItemDetailService.Find().AsNoTracking().Where(t=>t.ItemId==keyValue).OrderBy(o=>o.SortCode).ToListAsync();
    }
    /// <summary>
    /// 保存实体数据
    /// </summary>
    /// <param name="entity"></param>
    /// <returns></returns>
    public async Task<int> DetailSaveForm(DataItemDetailEntity entity)
    {
        return await dataItemDetailService.SaveForm(entity);
    }
    /// <summary>
    /// 设置启用禁用状态
    /// </summary>
    /// <param name="keyValue"></param>
    /// <returns></returns>
    public async Task<int> DetailEnabledMark(string keyValue)
    {
        // Looks up by ItemDetailId. A missing row gives null and the next line throws.
        var entity = await dataItemDetailService.Find().Where(t=>t.ItemDetailId==keyValue).FirstOrDefaultAsync();
        // Flips 1 to 0; any other value, 0 included, becomes 1.
        entity.EnabledMark = entity.EnabledMark == 1 ? 0 : 1;
        return await DetailSaveForm(entity);
    }
    #endregion
}
