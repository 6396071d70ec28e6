using System;
using System.Collections.Generic;
using CalvaRa.Helper;
using CalvaRa.Helper.Enums;

namespace CalvaRa.Core.Model
{
    /// <summary>
    /// Receipt header with its positions; every member is virtual, as NHibernate requires of
    /// mapped classes.
    /// </summary>
    public class Check
    {
        public virtual int Id { get; set; }
        public virtual string FactoryNumber { get; set; }
        public virtual int SessionNumber { get; set; }
        public virtual int CheckNumber { get; set; }
        public virtual DateTime CheckDate { get; set; }
        public virtual decimal Sum { get; set; }
        public virtual PayTypeEnum PayType { get; set; }
        /// <summary>
        /// Computed text for display only; it has no setter, so it can only be read and is rebuilt
        /// from PayType on each read.
        /// </summary>
        public virtual string PayTypeString { 
            get
            {
                return PayType.GetTypeDescription();
            } 
        }
        public virtual CalculationTypeEnum CalculationType { get; set; }
        public virtual string CalculationTypeString {
            get
            {
                return CalculationType.GetTypeDescription();
            }
        }
        public virtual bool IsHandle { get; set; }

        /// <summary>
        /// The list is not created in the constructor, so it stays null until the caller sets it.
        /// </summary>
        public virtual List<CheckPosition> Positions { get; set; }

        public virtual TaxSystemType Tax { get; set; }

        public virtual string TaxSystemString
        {
            get
            {
                return Tax.GetTypeDescription();
            }
        }

        public Check() { }

    }
}
