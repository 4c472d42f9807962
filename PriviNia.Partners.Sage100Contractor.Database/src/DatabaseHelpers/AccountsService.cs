/*
 * Reads the one ledger setup row when constructed and derives every answer from it: seven
 * dedicated accounts with fixed Ids 1 to 7, eighteen account ranges, and an account-type lookup
 * that scans those ranges in list order. Nothing besides the setup row is kept, so each property
 * read or method call builds new objects. For example, with cash accounts set to 1000 through
 * 1099, GetVelrilinAccountTypeId(1050) returns 1 from the cash range, the first typed one.
 * GetDedicatedAccounts reads DedicatedAccounts seven times and takes one member from each fresh
 * collection.
 */
using System.Collections.Generic;
using System.Linq;
using PriviNia.Partners.Sage100Contractor.Database.TransactionScripts;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseHelpers
{
    /// <summary>
    /// Apart from the constructor, none of its members query the database; every answer comes from
    /// the setup row already loaded, so calls are cheap but reflect that row as it was read.
    /// </summary>
    public class AccountsService : ServiceBase
    {
        /// <summary>
        /// Assigned only in the constructor, and the setter is private, so within this class this
        /// one object is the source of every range bound and every dedicated account number.
        /// </summary>
        private DatabaseModels.LedgerSetupValues LedgerSetupValues { get; set; }
        /// <summary>
        /// Queries through Db at once, so the gateway handed in must already be able to read when
        /// the service is constructed, not only later.
        /// </summary>
        public AccountsService(DatabaseGateway dbGateway) : base(dbGateway)
        {
            // Single throws InvalidOperationException when the setup table yields no rows or more
            // than one, so construction fails unless exactly one setup row exists.
            LedgerSetupValues = Db.GetAll<DatabaseModels.LedgerSetupValues>().Single();
        }

        /// <summary>
        /// Takes an account number; it is compared against range bounds.
        /// Returns null when no typed range contains it.
        /// </summary>
        public int? GetVelrilinAccountTypeId(int accountNumber)
        {
            // The first range has no VelrilinAccountTypeId, so the HasValue test skips it and the
            // first typed range in list order wins. A null bound counts as 0, so with a null
            // maximum only account 0 can match that range.
            return GetAccountRanges()
                .FirstOrDefault(x => x.MinimumAccountNumber.GetValueOrDefault() <= accountNumber && x.MaximumAccountNumber.GetValueOrDefault() >= accountNumber && x.VelrilinAccountTypeId.HasValue)
                ?.VelrilinAccountTypeId;
        }

        /// <summary>
        /// Expression-bodied, so each access builds a new collection and seven new DedicatedAccount
        /// objects. Setting AccountNumber on a returned account changes only that object and is not
        /// seen on the next read; two reads of DedicatedAccounts.Inventory give different objects
        /// with equal values. The Ids 1 to 7 and the names are fixed here, while the account
        /// numbers come from LedgerSetupValues.
        /// </summary>
        public DedicatedAccountsCollection DedicatedAccounts => new DedicatedAccountsCollection
        {
            AccountsReceivable = new DedicatedAccount { Id = 1, Name = "Accounts Receivable", AccountNumber = LedgerSetupValues.DedicatedARAccount },
            ServiceReceivable = new DedicatedAccount { Id = 2, Name = "Service Receivable", AccountNumber = LedgerSetupValues.DedicatedSRAccount },
            AccountsPayable = new DedicatedAccount { Id = 3, Name = "Accounts Payable", AccountNumber = LedgerSetupValues.DedicatedAPAccount },
            Inventory = new DedicatedAccount { Id = 4, Name = "Inventory", AccountNumber = LedgerSetupValues.DedicatedInventoryAccount },
            EquipmentAssets = new DedicatedAccount { Id = 5, Name = "Equipment Assets", AccountNumber = LedgerSetupValues.DedicatedEquipmentAssetsAcct },
            EquipmentDepreciation = new DedicatedAccount { Id = 6, Name = "Equipment Depreciation", AccountNumber = LedgerSetupValues.DedicatedEquipmentDeprcAcct },
            EquipmentLoans = new DedicatedAccount { Id = 7, Name = "Equipment Loans", AccountNumber = LedgerSetupValues.DedicatedEquipmentLoansAcct },
        };

        /// <summary>
        /// List order matters: GetVelrilinAccountTypeId takes the first match, so overlapping
        /// ranges resolve to the earlier entry.
        /// </summary>
        public IEnumerable<AccountRange> GetAccountRanges()
        {
            // VelrilinAccountTypeId groups the categories: 1 asset, 2 liability, 3 equity, 4
            // income, 5 expense.
            return new List<AccountRange>
            {
                new AccountRange{ Id = 1, AccountType = "General Ledger", AccountName = "AccountRange", 
                    MinimumAccountNumber = LedgerSetupValues.AccountRangeMin, MaximumAccountNumber = LedgerSetupValues.AccountRangeMax },
                new AccountRange{ Id = 2, AccountType = "Asset Accounts", AccountName = "Cash Accounts", VelrilinAccountTypeId = 1,
                    MinimumAccountNumber = LedgerSetupValues.CashAccountRangeMin, MaximumAccountNumber = LedgerSetupValues.CashAccountRangeMax },
                new AccountRange{ Id = 3, AccountType = "Asset Accounts", AccountName = "Current Assets", VelrilinAccountTypeId = 1,
                    MinimumAccountNumber = LedgerSetupValues.CurrentAssetsAccountRangeMin, MaximumAccountNumber = LedgerSetupValues.CurrentAssetsAccountRangeMax },
                new AccountRange{ Id = 4, AccountType = "Asset Accounts", AccountName = "WIP Assets", VelrilinAccountTypeId = 1,
                    MinimumAccountNumber = LedgerSetupValues.WIPAssetsAccountRangeMin, MaximumAccountNumber = LedgerSetupValues.WIPAssetsAccountRangeMax },
                new AccountRange{ Id = 5, AccountType = "Asset Accounts", AccountName = "Other Assets", VelrilinAccountTypeId = 1,
                    MinimumAccountNumber = LedgerSetupValues.OtherAssetsAccountRangeMin, MaximumAccountNumber = LedgerSetupValues.OtherAssetsAccountRangeMax },
                new AccountRange{ Id = 6, AccountType = "Asset Accounts", AccountName = "Fixed Assets", VelrilinAccountTypeId = 1,
                    MinimumAccountNumber = LedgerSetupValues.FixedAssetsAccountRangeMin, MaximumAccountNumber = LedgerSetupValues.FixedAssetsAccountRangeMax },
                new AccountRange{ Id = 7, AccountType = "Asset Accounts", AccountName = "Accum. Depreciation", VelrilinAccountTypeId = 1,
                    MinimumAccountNumber = LedgerSetupValues.AccumDeprAccountRangeMin, MaximumAccountNumber = LedgerSetupValues.AccumDeprAccountRangeMax },
                new AccountRange{ Id = 8, AccountType = "Liability Accounts", AccountName = "Current Liabilities", VelrilinAccountTypeId = 2,
                    MinimumAccountNumber = LedgerSetupValues.CurrentLiabilitiesAccountMin, MaximumAccountNumber = LedgerSetupValues.CurrentLiabilitiesAccountMax },
                new AccountRange{ Id = 9, AccountType = "Liability Accounts", AccountName = "Long Term Liabilities", VelrilinAccountTypeId = 2,
                    MinimumAccountNumber = LedgerSetupValues.LongTermLiabAccountMin, MaximumAccountNumber = LedgerSetupValues.LongTermLiabAccountMax },
                new AccountRange{ Id = 10, AccountType = "Equity Accounts", AccountName = "Equity", VelrilinAccountTypeId = 3,
                    MinimumAccountNumber = LedgerSetupValues.EquityAccountRangeMin, MaximumAccountNumber = LedgerSetupValues.EquityAccountRangeMax },
                new AccountRange{ Id = 11, AccountType = "Equity Accounts", AccountName = "Owner's Drawing", VelrilinAccountTypeId = 3,
                    MinimumAccountNumber = LedgerSetupValues.OwnersDrawingAccountRangeMin, MaximumAccountNumber = LedgerSetupValues.OwnersDrawingAccountRangeMax },
                new AccountRange{ Id = 12, AccountType = "Income Accounts", AccountName = "Operating Income", VelrilinAccountTypeId = 4,
                    MinimumAccountNumber = LedgerSetupValues.OperatingIncomeAccountMin, MaximumAccountNumber = LedgerSetupValues.OperatingIncomeAccountMax },
                new AccountRange{ Id = 13, AccountType = "Income Accounts", AccountName = "Other Income", VelrilinAccountTypeId = 4,
                    MinimumAccountNumber = LedgerSetupValues.OtherIncomeAccountRangeMin, MaximumAccountNumber = LedgerSetupValues.OtherIncomeAccountRangeMax },
                new AccountRange{ Id = 14, AccountType = "Expense Accounts", AccountName = "Direct Expense", VelrilinAccountTypeId = 5,
                    MinimumAccountNumber = LedgerSetupValues.DirectExpenseAccountRangeMin, MaximumAccountNumber = LedgerSetupValues.DirectExpenseAccountRangeMax },
                new AccountRange{ Id = 15, AccountType = "Expense Accounts", AccountName = "Equip/Shop Expense", VelrilinAccountTypeId = 5,
                    MinimumAccountNumber = LedgerSetupValues.EquipOrShopExpenseAccountMin, MaximumAccountNumber = LedgerSetupValues.EquipOrShopExpenseAccountMax },
                new AccountRange{ Id = 16, AccountType = "Expense Accounts", AccountName = "Overhead Expense", VelrilinAccountTypeId = 5,
                    MinimumAccountNumber = LedgerSetupValues.OverheadExpenseAccountMin, MaximumAccountNumber = LedgerSetupValues.OverheadExpenseAccountMax },
                new AccountRange{ Id = 17, AccountType = "Expense Accounts", AccountName = "Admin Expense", VelrilinAccountTypeId = 5,
                    MinimumAccountNumber = LedgerSetupValues.AdminExpenseAccountMin, MaximumAccountNumber = LedgerSetupValues.AdminExpenseAccountMax },
                new AccountRange{ Id = 18, AccountType = "Expense Accounts", AccountName = "After Tax Inc/Expense", VelrilinAccountTypeId = 5,
                    MinimumAccountNumber = LedgerSetupValues.AfterTaxExpenseAccountMin, MaximumAccountNumber = LedgerSetupValues.AfterTaxExpenseAccountMax },
            };
        }
        /// <summary>
        /// Lists the dedicated accounts in Id order 1 to 7. Each element reads the
        /// DedicatedAccounts property again, so building this list creates seven separate
        /// collections and keeps one account from each. The list is new on every call, so adding to
        /// or removing from it affects no later call.
        /// </summary>
        public IEnumerable<DedicatedAccount> GetDedicatedAccounts()
        {
            // The return type is IEnumerable, but a List is built here, so all seven accounts are
            // created now; enumerating the result twice repeats no property reads.
            return new List<DedicatedAccount>
            {
                DedicatedAccounts.AccountsReceivable,
                DedicatedAccounts.ServiceReceivable,
                DedicatedAccounts.AccountsPayable,
                DedicatedAccounts.Inventory,
                DedicatedAccounts.EquipmentAssets,
                DedicatedAccounts.EquipmentDepreciation,
                DedicatedAccounts.EquipmentLoans,
            };
        }

        /// <summary>
        /// Named slots for the seven dedicated accounts, filled by the DedicatedAccounts
        /// initializer, which sets every slot. The public setters let a caller replace a slot or
        /// leave it null.
        /// </summary>
        public class DedicatedAccountsCollection
        {
            /// <summary>
            /// Slot order here matches the Ids 1 to 7 assigned in DedicatedAccounts and the order
            /// in which GetDedicatedAccounts returns them.
            /// </summary>
            public DedicatedAccount AccountsReceivable { get; set; }
            public DedicatedAccount ServiceReceivable { get; set; }
            public DedicatedAccount AccountsPayable { get; set; }
            public DedicatedAccount Inventory { get; set; }
            public DedicatedAccount EquipmentAssets { get; set; }
            public DedicatedAccount EquipmentDepreciation { get; set; }
            public DedicatedAccount EquipmentLoans { get; set; }
        }
    }
}
