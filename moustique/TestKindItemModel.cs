/*
 * SQLite table row describing one test item: its group, its kind and its position within that
 * kind. Id is the auto-incremented primary key stored in column _id. The other properties map to
 * columns with their own names.
 */
using SQLite;

namespace moustique
{
    /// <summary>
    /// The table name is given explicitly, so renaming the class does not change the table it reads
    /// and writes.
    /// </summary>
    [Table("TestKindItemModel")]
    public class TestKindItemModel
    {
        public TestKindItemModel()
        {
        }

        // Id(Auto Increment)
        [PrimaryKey, AutoIncrement, Column("_id")]
        public int Id { get; set; }

        // 検査項目の解りやすいグループID(1:血液検査 2:生化学 3:各種腫瘍マーカー 4:生活習慣特性)
        public int Group { get; set; }

        // 検査項目のグループの中での順番の通番(1から開始)
        public int NumberOfKind { get; set; }

        // 検査項目ID
        public int TestKindId { get; set; }

        // 検査項目の和名
        public string TestKindJapanese { get; set; }

        // 検査項目の英名
        public string TestKindEnglish { get; set; }

        // ３つの検査項目がふくまれるVALUEの配列の何番目か
        public int NumberOfItem { get; set; } // 1,2,3

        // 検査項目ID（子検査項目）
        public string TestItemId { get; set; }

        // 検査項目の和名（子検査項目）
        public string TestItemJapanese { get; set; }

        // 検査項目の英名（子検査項目）
        public string TestItemEnglish { get; set; }

    }
}
