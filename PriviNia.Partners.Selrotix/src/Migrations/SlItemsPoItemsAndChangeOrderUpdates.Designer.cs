namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Builders;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Data.Entity.Migrations.Model;
    using System.Data.Entity.Migrations.Utilities;

    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class SlItemsPoItemsAndChangeOrderUpdates : DbMigration, IMigrationMetadata
    {
        string IMigrationMetadata.Id
        {
            get { return "202105041615369_SL_Items_PO_Items_And_ChangeOrderUpdates"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return "H4sIAAAAAAAEAO09WXPjNpLvW+X/wFI9zFStZZ2WrKNavamZVJKpTLxTmfS+QiQkYgyCWgDy0Vv7c9/zm/yEd+BFiJRk+UhsHSYTiUAD6EZfaDTaH/7fX/7x+4+fx9HplckoCWbjyWrvp/744iNJxZv4wi0XGf00Hv3v//0P/O8//sdf/v7j//U/Y3TZnL++5Ixzr4vrDxMfta6F/EfO2SRgN3qHXAlqp5k4UkGzvrHJWETM+mHTx1PHqzJ/l/GrO+QTs/GwNhudcsP2JkHKW0R5p9icFFuTYmd6mqjpKaw5j9aL5qOnn8lyTRUzRTokVpoAySbEX0rjlTReSOPFNF5O45U0XkvjjTRejRQjWbem6zadrwghEPb+P6ygCSo4f32FjZqs+++oo3p/qtlgD8mBmhVAz5mnXXXGu//Cu+Dyy5C7QIh/hpy/t53TWXzBVZC5KcNIVU9BBNFMk3g2ckYyQoQwW2+OQiPMhF3L43nMbtgp9FoaL6Pxepqs5WktjTfS+FIar6XxWhpvpPEOnSIZt6brVn6sSCEQ9v4/+aAJKjl/c4uNmqz7H6ij+oWqBwz2k5Q3AM4TbLFuAnSf+MKbcPrJSb2QiEBGnD5fzpMlP/NScUPtDNKxZcyNdjGy+2jij5nPooBL0DVkn4d0rgSwrtfSeD2N19N4I403heskLg5BHX8i6taPWfyBiEM/vv0NyChmlJ+/uECiJOv6Oyqo3p8KZtgjUl6BeB5zi3UNoMfEFd6E808O6oVkBCri+P1ikaz5iZeKKyqn0JBtY260s5HdRxN/TH0WBlyCriH7PKRzJYB1vZbG62m8nsababy1FL+Vxlt4TqyRxjt0iGScm65b+bEihUDY+/fkgyao5PzNLTZqku5/oI7qF6oeMNhPUt4AOE+wxboJ0H3iC2/C6ScH9UIiAhlx+nwxT5b8xEvFFZVTaMiWMTfa2chuo4k/pj4LAy5B15B9HtK5EsC6Xkvj9TReT+NN/D9YazZXYxNz1gifJWtAHUfhzDuOomB8n9wStZPD0XtGz6GM/ACddbFEBj5qCaS5lshLabyCwhsrdkbisZF4Tnyt.FAzSjGElCdfoaCuTlQF.ISVTHVimPOaiN0fKJ2Y2DlVLv2C1zV1Bhi2XtbNXks.Jc+rE3LFhFgDdXxnH0aAqlotjdfTeD2NN9N4C00Mha2Kmb1LP8nEEAh7/3qEDlDJ+Ztb7NRk3f9AHdUvVD1gsJ+kvARwnmCLdQOgRt0J7zj9BLGeSERAIk6fz+fJgp94pbiidApp2TK6p62N7Fqe+GPqs9DgEpQNWSchnSsBrOu1FFlP4vU03knja0zxWym8hUBKFFJ4hw6RjGvTdSs/Vqwg0NF7Rs+hjHwDLXaxRRI+bAmkuZbIS2m8gsIbK3orFzb2A6bHQ1BHpcU56BqyT0S6VAJY12tZup6k6ym8ka3d1/FESjQh/EOHSGq16bqVHytWEOjoPaPnUEq+gRa72CIJH7YE0lxL5KU0XkHhjRW9sgsb+wHT4yGoo9LiHHQN2SciXSoBrOu1NF5P4/U03sjW7ut4IiWaEP6hQyS12nTdyo8VKwh09J7RcyglX0CLXWyRhA9bAmmuJfJSGq+g8MaKXtmFjf2A6fEQ1FFpcQ66huwTkS6VANb1Whq.Fps+ZBnVLt+ndLqAuPokGv9ItOyzqHV.U58VDYyKvjQrXnNlW3N1M49unOHDgorQM2SYhXSmBLDo1rJ4PY3X03gzjffQxZAYrpjZK7SSLAyBsPeuQ+gAlZy/ucVGTdb9D9RR/ULVAwZ7Scp7AOcJtlg3AGrUHfGO00+Q6YlEBsTh9Plsnix40hPFRZVTaMiG0Xfa2chuoYlfpj4LAy5B15B9HtK5EsC6Xk3j9TReT?pp"; }
        }
    }
}
