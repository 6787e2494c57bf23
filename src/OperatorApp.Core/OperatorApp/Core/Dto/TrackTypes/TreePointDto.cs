using System.Collections.Generic;

namespace OperatorApp.Core.Dto.TrackTypes
{
    /// <summary>
    /// Base for tree points. It has the same members as TreeObjectDto, and the two are not linked
    /// by inheritance.
    /// </summary>
    public class TreePointDtoBase
    {
        public int Id { get; set; }//Id_Object
        public int? ID_Point { get; set; }// int? ID_Point    ID of system point 
        public string Name { get; set; }// string Name
        public string Address { get; set; }// string Address и элемент Attributes("Address")
        public int TypeId { get; set; }// int Id_ObjectType
        /// <summary>
        /// True - если узел ссылка, False - если сам ресурс
        /// </summary>
        public bool IsRef { get; set; }// bool IsRef
        public string ToolTip { get; set; }// string ToolTip
        /// <summary>
        /// It arrives from a string attribute, so it must parse as an integer.
        /// </summary>
        public int TariffCount { get; set; }//элемент Attributes("TariffCount")    string
        public string Comment { get; set; } //элемент Attributes("Comment")    string
        /// <summary>
        /// Id измеряемых элементов
        /// </summary>
        public IList<int> Params { get; set; }// IList<int> Params
    }
    /// <summary>
    /// Object node of a reading task. Its members are copied from TreePointDtoBase, so a change to
    /// one must be made by hand in the other.
    /// </summary>
    public class TreeObjectDto
    {
        public int Id { get; set; }//Id_Object
        public int? ID_Point { get; set; }// int? ID_Point    ID of system point 
        public string Name { get; set; }// string Name
        public string Address { get; set; }// string Address и элемент Attributes("Address")
        public int TypeId { get; set; }// int Id_ObjectType
        /// <summary>
        /// True - если узел ссылка, False - если сам ресурс
        /// </summary>
        public bool IsRef { get; set; }// bool IsRef
        public string ToolTip { get; set; }// string ToolTip
        public int TariffCount { get; set; }//элемент Attributes("TariffCount")    string
        public string Comment { get; set; } //элемент Attributes("Comment")    string
        /// <summary>
        /// Id измеряемых элементов
        /// </summary>
        public IList<int> Params { get; set; }// IList<int> Params
        public IList<MeterDto> Meters { get; set; }//IList Meters
        public bool IsMeterCommunication { get; set; } // только для MPZ
    }
}
