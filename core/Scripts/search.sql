-- Every text column of every table of the connected database searched for one text: each row
-- whose value contains it, as "schema.table.column" and the value as a string.
-- The caller formats this script with string.Format, which puts the text, its quotes doubled, into
-- the declaration of @search below (so a brace of this script must be doubled). The text is then
-- passed on to each search statement as the parameter @search, never pasted into it.
SET NOCOUNT ON;

DECLARE @search nvarchar(max) = N'{0}';
DECLARE @results TABLE (Setting nvarchar(800), Value nvarchar(max));
DECLARE @schema sysname, @table sysname, @column sysname, @setting nvarchar(800), @sql nvarchar(max);

DECLARE text_columns CURSOR LOCAL FAST_FORWARD FOR
    SELECT s.name, t.name, c.name
    FROM sys.columns c
    JOIN sys.tables t ON t.object_id = c.object_id
    JOIN sys.schemas s ON s.schema_id = t.schema_id
    JOIN sys.types ty ON ty.user_type_id = c.user_type_id
    WHERE ty.name IN (N'char', N'varchar', N'nchar', N'nvarchar', N'text', N'ntext', N'xml');

OPEN text_columns;
FETCH NEXT FROM text_columns INTO @schema, @table, @column;
WHILE @@FETCH_STATUS = 0
BEGIN
    SET @setting = @schema + N'.' + @table + N'.' + @column;
    SET @sql = N'SELECT @setting, CAST(' + QUOTENAME(@column) + N' AS nvarchar(max)) FROM '
        + QUOTENAME(@schema) + N'.' + QUOTENAME(@table)
        + N' WHERE CHARINDEX(@search, CAST(' + QUOTENAME(@column) + N' AS nvarchar(max))) > 0';
    INSERT INTO @results (Setting, Value)
        EXEC sp_executesql @sql, N'@search nvarchar(max), @setting nvarchar(800)', @search = @search, @setting = @setting;
    FETCH NEXT FROM text_columns INTO @schema, @table, @column;
END
CLOSE text_columns;
DEALLOCATE text_columns;

SELECT Setting, Value FROM @results;
