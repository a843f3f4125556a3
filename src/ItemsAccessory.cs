/*
 * Links a parent item to a child item, by id and by object; the list response holds such links
 * with error strings.
 */
using System.Collections.Generic;

namespace draritra
{
    public class ItemsAccessory
    {
        public int ParentItemID { get; set; }
        public int ChildItemID { get; set; }
        public Item ParentItem { get; set; }
        public Item ChildItem { get; set; }
        public int Id { get; set; }
    }
    public class ItemsAccessoryListServiceResponse
    {
        public List<string> Errors { get; set; }
        public List<ItemsAccessory> Result { get; set; }
    }
}
