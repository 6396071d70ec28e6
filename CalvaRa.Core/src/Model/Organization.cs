using CalvaRa.Helper.Enums;

namespace CalvaRa.Core.Model
{
    /// <summary>
    /// Класс представления организации
    /// </summary>
    public class Organization
    {
        ///<summary>
        /// Идентификатор в БД
        ///</summary>
        public virtual int OrganizationId { get; set; }

        ///<summary>
        /// Регистрационный номер
        ///</summary>
        public virtual string ClientRegId { get; set; }

        ///<summary>
        /// Инн организации
        ///</summary>
        public virtual string INN { get; set; }

        ///<summary>
        /// КПП организации
        ///</summary>
        public virtual string KPP { get; set; }

        ///<summary>
        /// Полное имя организации
        ///</summary>
        public virtual string FullName { get; set; }

        ///<summary>
        /// Сокращенное имя организации
        ///</summary>
        public virtual string ShortName { get; set; }

        ///<summary>
        /// Состояние организации
        ///</summary>
        public virtual OrganizationState State { get; set; }

        ///<summary>
        /// УНП
        ///</summary>
        public virtual string UNP { get; set; }

        ///<summary>
        /// РНН
        ///</summary>
        public virtual string RNN { get; set; }

        ///<summary>
        /// Адрес организации
        ///</summary>
        public virtual OrganizationAddress Address { get; set; }

        public Organization()
        {
            // Address is created here so that the importers can set its fields on a new
            // organization without a null check.
            this.Address = new OrganizationAddress();
        }

        /// <summary>
        /// Название состояния организации
        /// </summary>
        public virtual string StateName
        {
            get
            {
                switch (this.State)
                {
                    case OrganizationState.Actual:
                        return "Действующая";
                    case OrganizationState.Deleted:
                        return "Удалена";
                    default:
                        // A state that is neither current nor deleted is shown as unknown.
                        return "Неизвестно";
                }
            }
        }

        /// <summary>
        /// Краткий адрес
        /// </summary>
        public virtual string ShortAddress
        {
            get
            {
                return this.Address.Address;
            }
        }
    }
}
