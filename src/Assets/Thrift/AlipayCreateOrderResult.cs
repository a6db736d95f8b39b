/*
 * Result subtype whose data property carries an order entity holding one order string.
 */
using System;

public class AlipayCreateOrderResult : Result
{
    private AlipayCreateOrderResult.OrderEntity Data;

    /// <summary>
    /// new hides Result's data, so code holding a Result-typed reference sees the base member, not
    /// this one.
    /// </summary>
    public new AlipayCreateOrderResult.OrderEntity data
    {
        get
        {
            return this.Data;
        }
        set
        {
            this.Data = value;
        }
    }

    public class OrderEntity
    {
        private String Order;

        public String order
        {
            get
            {
                return this.Order;
            }
            set
            {
                this.Order = value;
            }
        }
    }
}
