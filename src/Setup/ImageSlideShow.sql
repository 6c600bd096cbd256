CREATE TABLE ud_ImageSlideShow (
    Guid TEXT PRIMARY KEY,
    ModuleID INTEGER NOT NULL,
    CategoryID INTEGER NOT NULL DEFAULT 0,
    Name TEXT NOT NULL,
    Url TEXT NOT NULL,
    Link TEXT NOT NULL,
    LinkTarget TEXT NOT NULL,
    IsShow INTEGER NOT NULL DEFAULT 1,
    SortOrder INTEGER NOT NULL DEFAULT 0
);
CREATE INDEX IX_ud_ImageSlideShow_ModuleID ON ud_ImageSlideShow (ModuleID);
CREATE TABLE ud_ImageSlideShowCategory (
    CategoryID INTEGER PRIMARY KEY,
    ModuleID INTEGER NOT NULL,
    Name TEXT NOT NULL
);
